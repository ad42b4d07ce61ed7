#nullable enable

using SqlSugar;

namespace Sqlite.Db.Model;

/// <summary>
/// 消息卡片模型
/// </summary>
[SugarTable("message")]
public class MessageModel : IBaseModel
{
    /// <summary>
    /// Id
    /// </summary>
    [SugarColumn(IsPrimaryKey = true)]
    public int Id { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    public string Title { get; set; } = null!;

    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; set; } = null!;
    
    /// <summary>
    /// 文件
    /// </summary>
    public string File { get; set; } = null!;

    /// <summary>
    /// 类型
    /// </summary>
    public string Type { get; set; } = null!;
    
    /// <summary>
    /// 开启
    /// </summary>
    public bool Enable{ get; set; }
}
