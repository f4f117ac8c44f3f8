// Small working replacement for the SqlSugar ORM, which no registry here serves: the members
// draveza calls, handing on to SQLite through Mono.Data.Sqlite. A table is named after its
// class, with a column per public property; queries read the rows and apply the lambdas in memory.
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SqlSugar
{
  public enum DbType
  {
    Sqlite,
  }

  public class ConnectionConfig
  {
    public string ConnectionString { get; set; }

    public DbType DbType { get; set; }
  }

  [AttributeUsage(AttributeTargets.Property)]
  public class SugarColumn : Attribute
  {
    public bool IsPrimaryKey { get; set; }

    public bool IsIdentity { get; set; }
  }

  public class SqlSugarClient
  {
    private readonly ConnectionConfig config;

    public SqlSugarClient(ConnectionConfig config)
    {
      this.config = config;
      this.CodeFirst = new CodeFirstProvider(this);
    }

    public CodeFirstProvider CodeFirst { get; }

    internal static PropertyInfo Key(Type type)
    {
      return type.GetProperties().First(p => p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true);
    }

    internal int Execute(string sql, object item)
    {
      using (SqliteConnection conn = new SqliteConnection(this.config.ConnectionString))
      using (SqliteCommand cmd = new SqliteCommand(sql, conn))
      {
        conn.Open();
        foreach (PropertyInfo p in item?.GetType().GetProperties() ?? new PropertyInfo[0])
          cmd.Parameters.AddWithValue("@" + p.Name, p.GetValue(item) ?? DBNull.Value);
        return cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// The whole table is read here, and Where and OrderBy then run in memory. SqlSugar instead
    /// builds SQL from the expressions and queries on ToList.
    /// </summary>
    public SugarQueryable<T> Queryable<T>() where T : new()
    {
      List<T> rows = new List<T>();
      using (SqliteConnection conn = new SqliteConnection(this.config.ConnectionString))
      using (SqliteCommand cmd = new SqliteCommand("SELECT * FROM " + typeof(T).Name, conn))
      {
        conn.Open();
        using (SqliteDataReader reader = cmd.ExecuteReader())
        {
          while (reader.Read())
          {
            T row = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
              if (reader[p.Name] != DBNull.Value)
                p.SetValue(row, Convert.ChangeType(reader[p.Name], p.PropertyType));
            }
            rows.Add(row);
          }
        }
      }
      return new SugarQueryable<T>(rows);
    }

    public SugarCommand Insertable<T>(T item)
    {
      string[] names = typeof(T).GetProperties().Where(p => p.GetCustomAttribute<SugarColumn>()?.IsIdentity != true).Select(p => p.Name).ToArray();
      string sql = "INSERT INTO " + typeof(T).Name + " (" + string.Join(", ", names) + ") VALUES (@" + string.Join(", @", names) + ")";
      return new SugarCommand(() => this.Execute(sql, item));
    }

    public SugarCommand Updateable<T>(T item)
    {
      string key = Key(typeof(T)).Name;
      IEnumerable<string> sets = typeof(T).GetProperties().Where(p => p.Name != key).Select(p => p.Name + " = @" + p.Name);
      string sql = "UPDATE " + typeof(T).Name + " SET " + string.Join(", ", sets) + " WHERE " + key + " = @" + key;
      return new SugarCommand(() => this.Execute(sql, item));
    }
  }

  public class CodeFirstProvider
  {
    private readonly SqlSugarClient client;

    internal CodeFirstProvider(SqlSugarClient client)
    {
      this.client = client;
    }

    public void InitTables<T>()
    {
      IEnumerable<string> columns = typeof(T).GetProperties().Select(p =>
      {
        SugarColumn column = p.GetCustomAttribute<SugarColumn>();
        string type = p.PropertyType == typeof(int) || p.PropertyType == typeof(long) ? "INTEGER" : "TEXT";
        return p.Name + " " + type + (column?.IsPrimaryKey == true ? " PRIMARY KEY" : "") + (column?.IsIdentity == true ? " AUTOINCREMENT" : "");
      });
      this.client.Execute("CREATE TABLE IF NOT EXISTS " + typeof(T).Name + " (" + string.Join(", ", columns) + ")", null);
    }
  }

  public class SugarQueryable<T>
  {
    private readonly IEnumerable<T> rows;

    internal SugarQueryable(IEnumerable<T> rows)
    {
      this.rows = rows;
    }

    /// <summary>
    /// String Contains in these predicates is case-sensitive. SqlSugar turns Contains into SQLite
    /// LIKE, which ignores ASCII case.
    /// </summary>
    public SugarQueryable<T> Where(Func<T, bool> predicate)
    {
      return new SugarQueryable<T>(this.rows.Where(predicate));
    }

    public SugarQueryable<T> OrderBy(Func<T, object> key)
    {
      return new SugarQueryable<T>(this.rows.OrderBy(key));
    }

    public List<T> ToList()
    {
      return this.rows.ToList();
    }

    public T InSingle(object id)
    {
      PropertyInfo key = SqlSugarClient.Key(typeof(T));
      return this.rows.FirstOrDefault(row => key.GetValue(row).Equals(Convert.ChangeType(id, key.PropertyType)));
    }
  }

  public class SugarCommand
  {
    private readonly Func<int> run;

    internal SugarCommand(Func<int> run)
    {
      this.run = run;
    }

    public int ExecuteCommand()
    {
      return this.run();
    }
  }
}
