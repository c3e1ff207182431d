using System.IO;
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LevelEnemyPrehotRemovesOnlyItselfWhenFlagged(bool flag)
    {
        string root = Path.Combine(dataDir, "Resources");
        Directory.CreateDirectory(Path.Combine(root, "Enemy"));
        File.WriteAllText(Path.Combine(root, "Enemy", "Prehot.json"),
            "{\"name\":\"Enemy\",\"components\":[{\"type\":\"LevelEnemyPrehot\",\"fields\":{\"bDestroySelfAfterAwake\":" + (flag ? "true" : "false") + "}},{\"type\":\"BoxCollider\"}]}");
        // The root is restored in finally so later tests load from the usual folder.
        string saved = Resources.Root;
        Resources.Root = root;
        try
        {
            GameObject enemy = (GameObject)Object.Instantiate(Resources.Load("Enemy/Prehot"));
            // One tick runs Awake. With the flag set, only the LevelEnemyPrehot component goes;
            // the object, its BoxCollider and its active state stay.
            Engine.Tick();

            Assert.Equal(!flag, enemy.GetComponent<LevelEnemyPrehot>() != null);
            Assert.NotNull(enemy.GetComponent<BoxCollider>());
            Assert.True(enemy.activeSelf);
        }
        finally
        {
            Resources.Root = saved;
        }
    }

    [Fact]
    public void PlayerRunsTheStartAndAnswersScreen()
    {
        var output = new StringWriter();
        // Nothing is printed after "quit", so the second "screen" adds no second "Client" line.
        Player.Run(new StringReader("wait 1\nscreen\nquit\nscreen\n"), output);

        string[] screen = output.ToString().Replace("\r", "").Split('\n');
        Assert.Equal("Client", screen[0]);
        Assert.Equal("  UI Root", screen[1]);
        Assert.Equal("    MainMenu", screen[2]);
        Assert.Single(screen, line => line == "Client");
    }
}
