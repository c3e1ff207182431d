/// <summary>
/// Record of the score-exchange activity, kept as SaveValue.
/// </summary>
public class StorageSorceExchangeRecordModel : StorageModel
{
}
