// Stands in for SQLite.Net-PCL's SQLite.Net.CreateTablesResult: what creating a table did,
// kept in sqlite-net's Results (type -> Created or Migrated).
namespace SQLite.Net
{
    public class CreateTablesResult : global::SQLite.CreateTablesResult
    {
    }
}
