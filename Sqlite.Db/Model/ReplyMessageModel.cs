#nullable enable
using SqlSugar;

namespace Sqlite.Db.Model;

/// <summary>
/// 模型
/// </summary>
[SugarTable("replyMsg")]
public class ReplyMessageModel : IBaseModel
{
    /// <summary>
    /// Id
    /// </summary>
    [SugarColumn(IsPrimaryKey = true)]
    public int Id { get; set; }

    /// <summary>
    /// 用户输入
    /// </summary>
    public string UserInput { get; set; } = null!;

    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; set; } = null!;

    /// <summary>
    /// 文件
    /// </summary>
    public string File { get; set; } = null!;

    /// <summary>
    /// 条件
    /// </summary>
    public ReplyType Condition { get; set; }
}

/// <summary>
/// 匹配规则枚举
/// </summary>
public enum ReplyType
{
    /// <summary>
    /// 完整匹配
    /// </summary>
    Exact,
    /// <summary>
    /// 模糊匹配
    /// </summary>
    Contains,
    /// <summary>
    /// 开头匹配
    /// </summary>
    StartWith,
    /// <summary>
    /// 结尾匹配
    /// </summary>
    EndWith,
    /// <summary>
    /// 任意匹配
    /// </summary>
    Any
}
