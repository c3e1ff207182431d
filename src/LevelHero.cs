/*
 * Creates and places the hero agent for a level. When the role ID is left at 1, it is taken from
 * player data, and the agent is created through the batch data center. The agent is then moved to
 * a stored born position or to a scene object named Player. A one-time born rotation is applied,
 * and the agent is snapped to the ground.
 */
using UnityEngine;
using DG.Tweening;

public class LevelHero{

    private Agent m_hero;
    private Vector3 m_heroBornPosition = Vector3.zero;
    private Vector3 m_heroBornRotation = Vector3.zero;

    public void Initialize(LevelBatchDataCenter batchDataCenter, int roleId = 1, bool isHero = true)
    {
        PlayerDataComp player = null;
        if (isHero)
        {
            player = DataCenter.Instance.GetPlayerDataComp();
            // A roleId of 1 is replaced by the player's int value 3, and the chosen ID is written
            // back to that same value.
            if (roleId == 1 && player != null)     
            {
                roleId = player.GetIntValue(3);
            }

            if (player != null)
            {
                player.SetIntValue(3, roleId);
            }
        }

        m_hero = batchDataCenter.CreatePlayer(roleId, player, isHero);
        // Vector3.zero means no position is set. Once a position is found it is kept across
        // Initialize calls, while the rotation is cleared after one use.
        if (m_heroBornPosition == Vector3.zero)
        {
            GameObject spawnPoint = GameObject.Find("Player");
            if (null != spawnPoint)
            {
                m_heroBornPosition = spawnPoint.transform.position;
            }
        }
        if (m_heroBornPosition != Vector3.zero)
        {
            m_hero.Transform.position = m_heroBornPosition;
        }
        if (m_heroBornRotation != Vector3.zero)
        {
            m_hero.Transform.eulerAngles = m_heroBornRotation;
            m_heroBornRotation = Vector3.zero;
        }
        Utility_GameObject.AdjustCharacterToLand(m_hero.GameObject);
    }

    public void Uninitialize()
    {
        if (m_hero != null)
        {
            m_hero.UnInitialize();
            m_hero = null;
        }
    }

    public void SetPlayerBornPos(Vector3 p, Vector3 r)
    {
        m_heroBornPosition = p;
        m_heroBornRotation = r;
    }

    public Agent GetHero()
    {
        return m_hero;
    }

    public void Realive()
    {
        m_hero.Realive();
    }
}
