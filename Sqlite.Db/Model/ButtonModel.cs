#nullable enable

using SqlSugar;

namespace Sqlite.Db.Model;

/// <summary>
/// 按钮模型
/// </summary>
[SugarTable("buttons")]
public class ButtonModel : IBaseModel
{
    /// <summary>
    /// Id
    /// </summary>
    [SugarColumn(IsPrimaryKey = true)]
    public int Id { get; set; }

    /// <summary>
    /// 消息卡片Id
    /// </summary>
    public int MsgId { get; set; }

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
}
