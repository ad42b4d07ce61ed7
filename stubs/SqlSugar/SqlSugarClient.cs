// Stand-in for the SqlSugar ORM, which no registry here serves: the client, its settings and the mapping
// attributes that Sqlite.Db calls, running real SQL through Microsoft.Data.Sqlite.
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace SqlSugar;

public enum DbType
{
    Sqlite
}

public class ConnectionConfig
{
    public string ConnectionString { get; set; } = "";

    public DbType DbType { get; set; }

    /// <summary>
    /// This stand-in opens a connection for each command and closes it afterwards, whatever this says.
    /// </summary>
    public bool IsAutoCloseConnection { get; set; }
}

/// <summary>
/// Names the table that an entity is stored in; without it the class name is used.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SugarTableAttribute(string tableName) : Attribute
{
    public string TableName { get; } = tableName;
}

[AttributeUsage(AttributeTargets.Property)]
public class SugarColumnAttribute : Attribute
{
    public bool IsPrimaryKey { get; set; }
}

public class SqlSugarClient(ConnectionConfig config)
{
    public CodeFirstProvider CodeFirst => new(this);

    public SugarQueryable<T> Queryable<T>() where T : class, new() => new(this, $"[{EntityInfo.Of(typeof(T)).Table}]");

    /// <summary>
    /// Queries the rows that the given SQL returns; it runs as it is, with no parameters.
    /// </summary>
    public SugarQueryable<T> SqlQueryable<T>(string sql) where T : class, new() => new(this, $"({sql})");

    public SugarInsertable<T> Insertable<T>(T model) where T : class, new() => new(this, model);

    public SugarDeleteable<T> Deleteable<T>() where T : class, new() => new(this);

    public SugarDeleteable<T> Deleteable<T>(Expression<Func<T, bool>> whereExp) where T : class, new()
    {
        var deleteable = new SugarDeleteable<T>(this);
        deleteable.AddWhere(whereExp);
        return deleteable;
    }

    /// <summary>
    /// Deletes the row whose primary key column holds this value.
    /// </summary>
    public SugarDeleteable<T> Deleteable<T>(object primaryKeyValue) where T : class, new()
    {
        var deleteable = new SugarDeleteable<T>(this);
        deleteable.AddWhereKey(primaryKeyValue);
        return deleteable;
    }

    /// <summary>
    /// Writes the model's columns, but its primary key, to the rows that Where picks.
    /// </summary>
    public SugarUpdateable<T> Updateable<T>(T model) where T : class, new() => new(this, model);

    /// <summary>
    /// Writes only the columns that SetColumns names to the rows that Where picks.
    /// </summary>
    public SugarUpdateable<T> Updateable<T>() where T : class, new() => new(this, null);

    internal TResult Run<TResult>(string sql, IEnumerable<SqliteParameter> parameters, Func<SqliteCommand, TResult> run)
    {
        using var connection = new SqliteConnection(config.ConnectionString);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        command.Parameters.AddRange(parameters);
        return run(command);
    }

    internal List<T> Query<T>(string sql, IEnumerable<SqliteParameter> parameters) where T : new()
    {
        var entity = EntityInfo.Of(typeof(T));
        return Run(sql, parameters, command =>
        {
            var rows = new List<T>();
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var row = new T();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var property = entity.Columns.Find(p => p.Name.Equals(reader.GetName(i), StringComparison.OrdinalIgnoreCase));
                    if (property == null || reader.IsDBNull(i)) continue;
                    var value = reader.GetValue(i);
                    var type = property.PropertyType;
                    property.SetValue(row, type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
                }
                rows.Add(row);
            }
            return rows;
        });
    }
}

public class CodeFirstProvider(SqlSugarClient client)
{
    /// <summary>
    /// Creates the entity's table when it is missing: a column for each property, TEXT for strings and
    /// INTEGER for numbers, booleans and enums; the primary key becomes SQLite's row id.
    /// </summary>
    public void InitTables<T>()
    {
        var entity = EntityInfo.Of(typeof(T));
        var columns = entity.Columns.Select(p =>
            $"[{p.Name}] {(p.PropertyType == typeof(string) ? "TEXT" : "INTEGER")}{(p == entity.Key ? " PRIMARY KEY" : "")}");
        client.Run($"CREATE TABLE IF NOT EXISTS [{entity.Table}] ({string.Join(", ", columns)})", [], command => command.ExecuteNonQuery());
    }
}

/// <summary>
/// How an entity maps to its table: the table name, a column per public read-write property, and the
/// property marked as primary key, if any.
/// </summary>
internal class EntityInfo
{
    private static readonly ConcurrentDictionary<Type, EntityInfo> Entities = new();

    public string Table { get; }

    public List<PropertyInfo> Columns { get; }

    public PropertyInfo? Key { get; }

    private EntityInfo(Type type)
    {
        Table = type.GetCustomAttribute<SugarTableAttribute>()?.TableName ?? type.Name;
        Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToList();
        Key = Columns.Find(p => p.GetCustomAttribute<SugarColumnAttribute>()?.IsPrimaryKey == true);
    }

    public static EntityInfo Of(Type type) => Entities.GetOrAdd(type, t => new EntityInfo(t));

    public PropertyInfo PrimaryKey => Key ?? throw new InvalidOperationException(
        $"Table {Table} has no column marked [SugarColumn(IsPrimaryKey = true)].");
}
