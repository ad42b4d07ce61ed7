// Stores a message card for each argument after the first in Sqlite.db of the current directory,
// lists the stored cards, then opens the URL of the first argument and prints the page's title.
using Sqlite.Db;
using Sqlite.Db.Model;
using Wa.Api;

var messages = new RepositoryService<MessageModel>();
foreach (var text in args.Skip(1))
{
    messages.AddModel(new MessageModel { Title = text, Content = text, Type = "text", Enable = true });
}
foreach (var message in messages.GetList())
{
    Console.WriteLine($"{message.Id} {message.Title}");
}

var api = new WaApi();
api.Start(args[0]);
Console.WriteLine(api.Driver.Title);
api.Quit();
