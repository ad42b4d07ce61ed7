/*
 * Exercises RepositoryService on a real Sqlite.db for the message, button, reply-rule and license
 * models: adding, reading by id and by condition, existence checks, updates, deletes and raw SQL.
 * Ids come from SQLite's row ids on a new table, so the first row added gets 1 and each later row
 * gets the next number. Conditions are written as lambdas such as !it.Enable or it.File == null,
 * and the tests check which rows they pick and how many rows each write or delete reports.
 */
using Microsoft.Data.Sqlite;
using Sqlite.Db;
using Sqlite.Db.Model;
using Xunit;

namespace BackEnd.Tests;

/// <summary>
/// Each test runs in a new current directory, so it starts on a fresh Sqlite.db.
/// </summary>
public class RepositoryServiceTests : IDisposable
{
    /// <summary>
    /// A unique folder for each test instance, since xUnit builds a new instance of the class for
    /// every test.
    /// </summary>
    private readonly string _directory = Directory.CreateTempSubdirectory("sqlite-db-").FullName;
    private readonly RepositoryService<MessageModel> _messages = new();

    public RepositoryServiceTests()
    {
        Environment.CurrentDirectory = _directory;
    }

    public void Dispose()
    {
        // Microsoft.Data.Sqlite pools connections, which can keep the file open; clearing the
        // pools first lets Directory.Delete remove Sqlite.db.
        SqliteConnection.ClearAllPools();
        Directory.Delete(_directory, true);
    }

    /// <summary>
    /// file defaults to null, so the File column stays NULL, and later checks such as it.File ==
    /// null depend on that.
    /// </summary>
    private int AddMessage(string title, bool enable, string file = null) =>
        _messages.AddModel(new MessageModel { Title = title, Content = title + " text", File = file, Type = "text", Enable = enable });

    [Fact]
    public void MessageCardsWithButtons_AreStoredAndRead()
    {
        var buttons = new RepositoryService<ButtonModel>();
        var hello = AddMessage("Hello", true, "hello.png");
        var bye = AddMessage("Bye", false);
        buttons.AddModel(new ButtonModel { MsgId = bye, Title = "Yes", Content = "yes", Type = "reply" });

        Assert.True(File.Exists(Path.Combine(_directory, "Sqlite.db")));
        // The table is new, so the ids start at 1 and rise by one with each insert.
        Assert.Equal([1, 2], new[] { hello, bye });
        Assert.Equal(["Hello", "Bye"], _messages.GetList().Select(it => it.Title));
        var stored = _messages.GetModel(hello);
        Assert.Equal(("Hello", "Hello text", "hello.png", "text", true), (stored.Title, stored.Content, stored.File, stored.Type, stored.Enable));
        // An id that no row holds gives null rather than throwing.
        Assert.Null(_messages.GetModel(99));
        Assert.Equal("Bye", _messages.GetModelByKey(bye).Title);
        Assert.True(_messages.IsExist(bye));
        Assert.False(_messages.IsExist(99));
        // In SQL terms this reads NOT ([Enable] = 1) AND [File] IS NULL, and only Bye matches
        // both.
        Assert.True(_messages.IsExist(it => !it.Enable && it.File == null));
        Assert.Equal("Yes", Assert.Single(buttons.GetList(it => it.MsgId == bye)).Title);
        Assert.Empty(buttons.GetList(it => it.MsgId == hello));
    }

    [Fact]
    public void ReplyRulesWithButtonsAndTheLicense_AreStoredAndRead()
    {
        var replies = new RepositoryService<ReplyMessageModel>();
        var replyButtons = new RepositoryService<ReplyButtonModel>();
        var licenses = new RepositoryService<LicenseModel>();
        // Condition is an enum; it is stored as an integer and turned back into ReplyType when
        // read.
        var price = replies.AddModel(new ReplyMessageModel { UserInput = "price", Content = "10 USD", Condition = ReplyType.StartWith });
        replies.AddModel(new ReplyMessageModel { UserInput = "*", Content = "Hi", Condition = ReplyType.Any });
        replyButtons.AddModel(new ReplyButtonModel { ReplyId = price, Title = "Buy", Content = "buy", Type = "url" });
        // Passing false keeps the given Id of 1 instead of letting SQLite choose one.
        licenses.AddModel(new LicenseModel { Id = 1, MachineCode = "machine", PurchaseCode = "purchase" }, false);

        Assert.Equal(ReplyType.StartWith, replies.GetModel(price).Condition);
        Assert.Equal("*", Assert.Single(replies.GetList(it => it.Condition == ReplyType.Any)).UserInput);
        Assert.Equal("Buy", Assert.Single(replyButtons.GetList(it => it.ReplyId == price)).Title);
        var license = licenses.GetModel(1);
        Assert.Equal(("machine", "purchase"), (license.MachineCode, license.PurchaseCode));
        Assert.Single(licenses.GetList());
    }

    [Fact]
    public void UpdateModel_OverwritesTheMatchingRows_OrOnlyTheNamedColumn()
    {
        var hello = AddMessage("Hello", true);
        var bye = AddMessage("Bye", true);

        // Id 50 is not written, because updating from a whole model sets every column except the
        // key, so the row keeps its old id.
        var edited = new MessageModel { Id = 50, Title = "Hello again", Content = "new", File = "x.png", Type = "image", Enable = true };
        Assert.Equal(1, _messages.UpdateModel(edited, it => it.Id == hello));
        var stored = _messages.GetModel(hello);
        Assert.Equal(("Hello again", "image"), (stored.Title, stored.Type));
        Assert.Equal("Bye", _messages.GetModel(bye).Title);

        // The first lambda names the column and the value to set. The bare bool it.Enable picks
        // the rows as ([Enable] = 1), so both enabled rows change and their titles stay as they
        // were.
        Assert.Equal(2, _messages.UpdateModel(it => it.Enable == false, it => it.Enable));
        Assert.All(_messages.GetList(), it => Assert.False(it.Enable));
        Assert.Equal("Hello again", _messages.GetModel(hello).Title);
        // No row has id 99, so nothing changes and 0 comes back.
        Assert.Equal(0, _messages.UpdateModel(it => it.Enable == true, it => it.Id == 99));
    }

    [Fact]
    public void Delete_RemovesTheMatchingRowsAndCountsThem()
    {
        var first = AddMessage("a", true);
        var second = AddMessage("b", false);
        AddMessage("c", false);
        AddMessage("d", true);

        Assert.Equal(1, _messages.DelById(first));
        Assert.Equal(0, _messages.DelById(first));
        // A long id matches the same row as the int would.
        Assert.Equal(1, _messages.DelById((long)second));
        // Only c is still disabled once b is gone, so a single row is deleted.
        Assert.Equal(1, _messages.Del(it => !it.Enable));
        Assert.Equal(0, _messages.Del(it => it.Title == "zzz"));
        Assert.Equal(["d"], _messages.GetList().Select(it => it.Title));
        // Only d is left, so DelAll reports one row.
        Assert.Equal(1, _messages.DelAll());
        Assert.Empty(_messages.GetList());
    }

    private class MessageRepository : RepositoryService<MessageModel>
    {
        /// <summary>
        /// The SQL names the table message; descending id order puts c before a.
        /// </summary>
        public List<MessageModel> Enabled() => GetListBySql("SELECT * FROM message WHERE Enable = 1 ORDER BY Id DESC");
    }

    [Fact]
    public void GetListBySql_RunsTheGivenSql()
    {
        AddMessage("a", true);
        AddMessage("b", false);
        AddMessage("c", true);

        Assert.Equal(["c", "a"], new MessageRepository().Enabled().Select(it => it.Title));
    }

    [Fact]
    public void AddModel_LeavesIdToSqlite_UnlessTold_AndRejectsAStoredId()
    {
        var message = new MessageModel { Id = 40, Title = "a", Type = "text" };

        // By default the Id of 40 is left out and SQLite assigns 1. With false the Id is written,
        // and a second write of 40 breaks the primary key, so it throws SqliteException.
        Assert.Equal(1, _messages.AddModel(message));
        Assert.Equal(40, _messages.AddModel(message, false));
        Assert.Throws<SqliteException>(() => _messages.AddModel(message, false));
        Assert.Equal([1, 40], _messages.GetList().Select(it => it.Id));
    }
}
