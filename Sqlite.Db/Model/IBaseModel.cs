namespace Sqlite.Db.Model;

/// <summary>
/// 带主键的模型
/// </summary>
public interface IBaseModel
{
    /// <summary>
    /// Id
    /// </summary>
    int Id { get; set; }
}
