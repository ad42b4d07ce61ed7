/*
 * Maps rows of the license table: an Id with machine and purchase code strings.
 */
#nullable enable

using SqlSugar;

namespace Sqlite.Db.Model;

[SugarTable("license")]
public class LicenseModel : IBaseModel
{
    public int Id { get; set; }

    public string MachineCode { get; set; } = null!;
    
    public string PurchaseCode { get; set; } = null!;
}
