/*
 * Runs AcessoBD's calls in a fixed order against the exemplo table, where each step depends on the
 * rows earlier steps left behind. The table is created, two rows are inserted through CRUD, and
 * the rows are read back through each read call. Then one row is deleted, a connection is opened
 * and closed, and the table is dropped. Each result is written to the console.
 */
namespace DAL.Example
{
	using MySql.Data.MySqlClient;
	using System;
	using System.Data;

	/// <summary>
	/// Calls each public call of AcessoBD once on a table of its own, created first and dropped
	/// last, and prints what each call returned.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Console.WriteLine("ExecuteNonQuery create: " + AcessoBD.ExecuteNonQuery("CREATE TABLE exemplo (id INT PRIMARY KEY, nome VARCHAR(50), nascimento DATE, ativo BIT, saldo DECIMAL(10,2))"));
			string sqlInsert = "INSERT INTO exemplo VALUES (@id, @nome, @nascimento, @ativo, @saldo)";
			// The three arrays are matched by index: the i-th name gets the i-th type and the i-th
			// value, so all of them must list the parameters in the same order.
			string[] names = new string[] { "@id", "@nome", "@nascimento", "@ativo", "@saldo" };
			MySqlDbType[] types = new MySqlDbType[] { MySqlDbType.Int32, MySqlDbType.String, MySqlDbType.Date, MySqlDbType.Bit, MySqlDbType.Decimal };
			Console.WriteLine("CRUD insert: " + AcessoBD.CRUD(sqlInsert, names, types, new object[] { 1, "Ana", new DateTime(1990, 5, 1), true, 10.5m }));
			Console.WriteLine("CRUD insert: " + AcessoBD.CRUD(sqlInsert, names, types, new object[] { 2, "Bruno", new DateTime(1985, 12, 24), false, 20.25m }));
			string[] idName = new string[] { "@id" };
			MySqlDbType[] idType = new MySqlDbType[] { MySqlDbType.Int32 };
			// At this point the table holds exactly the two rows inserted above, so two rows are
			// printed, id 1 before id 2.
			DataTable dataTable = AcessoBD.GetDataTable("SELECT * FROM exemplo ORDER BY id");
			Console.WriteLine("GetDataTable: " + dataTable.Rows.Count + " rows");
			foreach (DataRow row in dataTable.Rows)
			{
				Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
			}
			DataTable dataTableById = AcessoBD.GetDataTable("SELECT nome FROM exemplo WHERE id = @id", idName, idType, new object[] { 2 });
			// Rows[0] relies on the row with id 2 from the second insert; an empty result would
			// throw here instead of printing.
			Console.WriteLine("GetDataTable with @id = 2: " + dataTableById.Rows.Count + " row, nome " + dataTableById.Rows[0]["nome"]);
			Console.WriteLine("SelectScalar count: " + AcessoBD.SelectScalar("SELECT COUNT(*) FROM exemplo"));
			Console.WriteLine("SelectScalar with @id = 1: " + AcessoBD.SelectScalar("SELECT nome FROM exemplo WHERE id = @id", idName, idType, new object[] { 1 }));
			// Adds 10.5 and 20.25, giving 30.75.
			Console.WriteLine("ExecuteScalar sum: " + AcessoBD.ExecuteScalar("SELECT SUM(saldo) FROM exemplo"));
			using (IDataReader dataReader = AcessoBD.ExecuteReader("SELECT id, nome FROM exemplo ORDER BY id"))
			{
				while (dataReader.Read())
				{
					Console.WriteLine("ExecuteReader: " + dataReader["id"] + " " + dataReader["nome"]);
				}
			}
			DataSet dataSet = AcessoBD.ExecuteDataSet("SELECT * FROM exemplo");
			Console.WriteLine("ExecuteDataSet: " + dataSet.Tables.Count + " table, " + dataSet.Tables[0].Rows.Count + " rows");
			// Removes the row with id 1, leaving only one row in place before the drop.
			Console.WriteLine("CRUD delete: " + AcessoBD.CRUD("DELETE FROM exemplo WHERE id = @id", idName, idType, new object[] { 1 }));
			// The caller owns the connection that GetDbConnection returns; it is printed while
			// still open, and the using block closes it.
			using (MySqlConnection dbConnection = AcessoBD.GetDbConnection())
			{
				Console.WriteLine("GetDbConnection: " + dbConnection.State + ", server " + dbConnection.ServerVersion);
			}
			Console.WriteLine("ExecuteNonQuery drop: " + AcessoBD.ExecuteNonQuery("DROP TABLE exemplo"));
		}
	}
}
