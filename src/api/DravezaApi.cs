/*
 * Reads and writes link rows in draveza.db, in the application's base directory, through one
 * SqlSugar client. The list matches the name filter against the name or, upper-cased, against the
 * stored initials. It also requires the url filter inside the url and sorts by serial, and an
 * empty filter matches every row.
 */
using draveza.api.model;
using SqlSugar;
using System;
using System.Collections.Generic;

namespace draveza.api
{
  public class DravezaApi
  {
    public SqlSugarClient db = new SqlSugarClient(new ConnectionConfig()
    {
      ConnectionString = "Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "draveza.db",
      DbType = DbType.Sqlite
    });

    public List<DravezaUrl> DravezaUrlGetList(string name, string url)
    {
      string jpm = name.ToUpper();
      return this.db.Queryable<DravezaUrl>().Where(it => (it.name.Contains(name) || it.jpm.Contains(jpm)) && it.url.Contains(url)).OrderBy(it => it.serial).ToList();
    }

    public DravezaUrl DravezaUrlGet(int id)
    {
      return this.db.Queryable<DravezaUrl>().InSingle(id);
    }

    public int DravezaUrlSave(DravezaUrl dravezaUrl)
    {
      // An id of 0 marks a new row, and the identity column assigns its key.
      if (dravezaUrl.id == 0)
        return this.db.Insertable(dravezaUrl).ExecuteCommand();
      return this.db.Updateable(dravezaUrl).ExecuteCommand();
    }
  }
}
