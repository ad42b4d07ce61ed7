// Stand-in for the SqlSugar ORM, which no registry here serves: the query, insert, delete and update
// builders that Sqlite.Db calls. Conditions become SQL WHERE clauses whose values go in as parameters.
using System.Linq.Expressions;
using Microsoft.Data.Sqlite;

namespace SqlSugar;

/// <summary>
/// What the builders share: the entity's mapping, the parameters, and the conditions, joined with AND.
/// </summary>
public abstract class SugarCommand<T> where T : class, new()
{
    private static readonly Dictionary<ExpressionType, string> Comparisons = new()
    {
        [ExpressionType.Equal] = "=", [ExpressionType.NotEqual] = "<>",
        [ExpressionType.LessThan] = "<", [ExpressionType.LessThanOrEqual] = "<=",
        [ExpressionType.GreaterThan] = ">", [ExpressionType.GreaterThanOrEqual] = ">=",
    };

    private readonly List<string> _conditions = [];

    internal SqlSugarClient Client { get; }

    internal EntityInfo Entity { get; } = EntityInfo.Of(typeof(T));

    internal List<SqliteParameter> Parameters { get; } = [];

    protected SugarCommand(SqlSugarClient client)
    {
        Client = client;
    }

    internal string WhereClause => _conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _conditions);

    internal void AddWhere(Expression<Func<T, bool>> whereExp) => _conditions.Add(Predicate(whereExp.Body));

    internal void AddWhereKey(object primaryKeyValue) => _conditions.Add($"[{Entity.PrimaryKey.Name}] = {AddParameter(primaryKeyValue)}");

    internal string AddParameter(object? value)
    {
        var name = "@p" + Parameters.Count;
        Parameters.Add(new SqliteParameter(name, value is Enum ? Convert.ToInt64(value) : value ?? DBNull.Value));
        return name;
    }

    /// <summary>
    /// A condition; a bool column standing alone is true when it holds 1.
    /// </summary>
    private string Predicate(Expression e) => IsColumn(e) ? $"({Sql(e)} = 1)" : Sql(e);

    /// <summary>
    /// Translates the entity's members, comparisons, &&, || and !; any other part of the expression is
    /// worked out here and passed as a parameter.
    /// </summary>
    internal string Sql(Expression e)
    {
        switch (e)
        {
            case BinaryExpression { NodeType: ExpressionType.AndAlso or ExpressionType.OrElse } b:
                return $"({Predicate(b.Left)} {(b.NodeType == ExpressionType.AndAlso ? "AND" : "OR")} {Predicate(b.Right)})";
            case BinaryExpression { NodeType: ExpressionType.Equal or ExpressionType.NotEqual, Right: ConstantExpression { Value: null } } b:
                return $"({Sql(b.Left)} IS {(b.NodeType == ExpressionType.NotEqual ? "NOT " : "")}NULL)";
            case BinaryExpression b when Comparisons.TryGetValue(b.NodeType, out var comparison):
                return $"({Sql(b.Left)} {comparison} {Sql(b.Right)})";
            case UnaryExpression { NodeType: ExpressionType.Not } u:
                return $"(NOT {Predicate(u.Operand)})";
            case UnaryExpression { NodeType: ExpressionType.Convert } u when IsColumn(u):
                return Sql(u.Operand);
            case MemberExpression m when IsColumn(m):
                return $"[{m.Member.Name}]";
            default:
                return AddParameter(Expression.Lambda(e).Compile().DynamicInvoke());
        }
    }

    private static bool IsColumn(Expression e) => e switch
    {
        UnaryExpression { NodeType: ExpressionType.Convert } u => IsColumn(u.Operand),
        MemberExpression m => m.Expression is ParameterExpression or UnaryExpression { Operand: ParameterExpression },
        _ => false,
    };
}

public class SugarQueryable<T> : SugarCommand<T> where T : class, new()
{
    private readonly string _from;

    internal SugarQueryable(SqlSugarClient client, string from) : base(client)
    {
        _from = from;
    }

    public SugarQueryable<T> Where(Expression<Func<T, bool>> whereExp)
    {
        AddWhere(whereExp);
        return this;
    }

    public List<T> ToList() => Client.Query<T>($"SELECT * FROM {_from}{WhereClause}", Parameters);

    /// <summary>
    /// The first matching row, or null when none matches.
    /// </summary>
    public T? First() => Client.Query<T>($"SELECT * FROM {_from}{WhereClause} LIMIT 1", Parameters).FirstOrDefault();

    /// <summary>
    /// The row whose primary key column holds this value, or null; it throws when the entity marks no key.
    /// </summary>
    public T? InSingle(object primaryKeyValue)
    {
        AddWhereKey(primaryKeyValue);
        return First();
    }

    public bool Any(Expression<Func<T, bool>> whereExp)
    {
        AddWhere(whereExp);
        return Client.Run($"SELECT EXISTS (SELECT 1 FROM {_from}{WhereClause})", Parameters, command => (long)command.ExecuteScalar()! == 1);
    }
}

public class SugarInsertable<T> : SugarCommand<T> where T : class, new()
{
    private readonly T _model;
    private readonly HashSet<string> _ignored = new(StringComparer.OrdinalIgnoreCase);

    internal SugarInsertable(SqlSugarClient client, T model) : base(client)
    {
        _model = model;
    }

    public SugarInsertable<T> IgnoreColumns(params string[] columns)
    {
        _ignored.UnionWith(columns);
        return this;
    }

    /// <summary>
    /// Inserts the model, leaving out the ignored columns, and returns the new row's id.
    /// </summary>
    public int ExecuteReturnIdentity()
    {
        var columns = Entity.Columns.Where(p => !_ignored.Contains(p.Name)).ToList();
        var values = columns.Select(p => AddParameter(p.GetValue(_model))).ToList();
        var sql = $"INSERT INTO [{Entity.Table}] ({string.Join(", ", columns.Select(p => $"[{p.Name}]"))}) " +
                  $"VALUES ({string.Join(", ", values)}); SELECT last_insert_rowid();";
        return Client.Run(sql, Parameters, command => Convert.ToInt32(command.ExecuteScalar()));
    }
}

public class SugarDeleteable<T> : SugarCommand<T> where T : class, new()
{
    internal SugarDeleteable(SqlSugarClient client) : base(client)
    {
    }

    /// <summary>
    /// Deletes the matching rows, all of them when no condition is given, and returns how many went.
    /// </summary>
    public int ExecuteCommand() => Client.Run($"DELETE FROM [{Entity.Table}]{WhereClause}", Parameters, command => command.ExecuteNonQuery());
}

public class SugarUpdateable<T> : SugarCommand<T> where T : class, new()
{
    private readonly List<string> _sets = [];

    internal SugarUpdateable(SqlSugarClient client, T? model) : base(client)
    {
        if (model == null) return;
        foreach (var column in Entity.Columns.Where(p => p != Entity.Key))
        {
            _sets.Add($"[{column.Name}] = {AddParameter(column.GetValue(model))}");
        }
    }

    /// <summary>
    /// Sets one column, written as it => it.Column == value.
    /// </summary>
    public SugarUpdateable<T> SetColumns(Expression<Func<T, bool>> columns)
    {
        var set = (BinaryExpression)columns.Body;
        _sets.Add($"{Sql(set.Left)} = {Sql(set.Right)}");
        return this;
    }

    public SugarUpdateable<T> Where(Expression<Func<T, bool>> whereExp)
    {
        AddWhere(whereExp);
        return this;
    }

    /// <summary>
    /// Updates the matching rows and returns how many there were.
    /// </summary>
    public int ExecuteCommand() => Client.Run($"UPDATE [{Entity.Table}] SET {string.Join(", ", _sets)}{WhereClause}", Parameters, command => command.ExecuteNonQuery());
}
