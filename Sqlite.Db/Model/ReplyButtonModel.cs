#nullable enable
using SqlSugar;

namespace Sqlite.Db.Model;

/// <summary>
/// 回复按钮模型
/// </summary>
[SugarTable("replyButtons")]
public class ReplyButtonModel : IBaseModel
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
    /// 类型
    /// </summary>
    public string Type { get; set; } = null!;
    
    /// <summary>
    /// 回复id
    /// </summary>
    public int ReplyId { get; set; }
}
