/*
 * Runs AcessoBD against a live MySQL server and pins down what it does: return values, how
 * parameter arrays are read, how nulls and empty results come back, and which exceptions surface.
 * xUnit builds a new instance for each test, so the constructor creates a fresh, uniquely named
 * table and Dispose drops it. Tests therefore never share rows, and each test that needs data
 * calls InsertTwoRows first.
 */
namespace DAL.Tests
{
	using MySql.Data.MySqlClient;
	using System;
	using System.Data;
	using Xunit;

	/// <summary>
	/// Each test gets a table of its own, created before it and dropped after it.
	/// </summary>
	public class AcessoBDTests : IDisposable
	{
		/// <summary>
		/// The GUID's N format is 32 hex digits without hyphens, and the leading letter makes the
		/// whole string a valid unquoted table name that no other instance shares.
		/// </summary>
		private readonly string tabela = "t" + Guid.NewGuid().ToString("N");

		public AcessoBDTests()
		{
			AcessoBD.ExecuteNonQuery("CREATE TABLE " + tabela + " (id INT, txt VARCHAR(50), b BIT, d DATE, dt DATETIME, dbl DOUBLE, num DECIMAL(10,2), big BIGINT)");
		}

		public void Dispose()
		{
			AcessoBD.ExecuteNonQuery("DROP TABLE " + tabela);
		}

		private void InsertTwoRows()
		{
			// Only id and txt are set; every other column stays NULL, which Scalars_NoRowsAndNull
			// relies on when it reads d.
			AcessoBD.ExecuteNonQuery("INSERT INTO " + tabela + " (id, txt) VALUES (1, 'um'), (2, 'dois')");
		}

		[Fact]
		public void GetDbConnection_ReturnsOpenConnection()
		{
			using (MySqlConnection dbConnection = AcessoBD.GetDbConnection())
			{
				Assert.Equal(ConnectionState.Open, dbConnection.State);
			}
		}

		[Fact]
		public void ExecuteNonQuery_ReturnsAffectedRows()
		{
			Assert.Equal(2, AcessoBD.ExecuteNonQuery("INSERT INTO " + tabela + " (id) VALUES (1), (2)"));
		}

		[Fact]
		public void ExecuteReader_ReadsRowsAfterTheCallReturned()
		{
			InsertTwoRows();
			// Rows are read after ExecuteReader has returned, so the reader must still hold an
			// open connection; the using block disposes it.
			using (IDataReader dataReader = AcessoBD.ExecuteReader("SELECT txt FROM " + tabela + " ORDER BY id"))
			{
				Assert.True(dataReader.Read());
				Assert.Equal("um", dataReader.GetString(0));
				Assert.True(dataReader.Read());
				Assert.Equal("dois", dataReader.GetString(0));
				Assert.False(dataReader.Read());
			}
		}

		[Fact]
		public void ExecuteDataSet_FillsTable_AndWithoutSqlRaises()
		{
			InsertTwoRows();
			DataSet dataSet = AcessoBD.ExecuteDataSet("SELECT id FROM " + tabela);
			Assert.Equal(2, dataSet.Tables[0].Rows.Count);
			// Called with no arguments, ExecuteDataSet has no statement to run, and the test
			// expects InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => AcessoBD.ExecuteDataSet());
		}

		[Fact]
		public void GetDataTable_WithAndWithoutParameters()
		{
			InsertTwoRows();
			Assert.Equal(2, AcessoBD.GetDataTable("SELECT id FROM " + tabela).Rows.Count);
			DataTable dataTable = AcessoBD.GetDataTable("SELECT txt FROM " + tabela + " WHERE id = @id", new string[] { "@id" }, new MySqlDbType[] { MySqlDbType.Int32 }, new object[] { 2 });
			Assert.Single(dataTable.Rows);
			Assert.Equal("dois", dataTable.Rows[0]["txt"]);
		}

		[Fact]
		public void SelectScalar_WithAndWithoutParameters()
		{
			InsertTwoRows();
			Assert.Equal("2", AcessoBD.SelectScalar("SELECT COUNT(*) FROM " + tabela));
			Assert.Equal("um", AcessoBD.SelectScalar("SELECT txt FROM " + tabela + " WHERE id = @id", new string[] { "@id" }, new MySqlDbType[] { MySqlDbType.Int32 }, new object[] { 1 }));
		}

		[Fact]
		public void ExecuteScalar_ReturnsFirstValue()
		{
			InsertTwoRows();
			// MySQL's COUNT(*) is BIGINT, so the boxed value is a long and must be compared with
			// 2L rather than 2; SelectScalar above gives the same count as the text "2".
			Assert.Equal(2L, AcessoBD.ExecuteScalar("SELECT COUNT(*) FROM " + tabela));
		}

		[Fact]
		public void CRUD_StoresWhatALaterReadGivesBack()
		{
			string[] names = new string[] { "@id", "@txt" };
			MySqlDbType[] types = new MySqlDbType[] { MySqlDbType.Int32, MySqlDbType.String };
			Assert.Equal(1, AcessoBD.CRUD("INSERT INTO " + tabela + " (id, txt) VALUES (@id, @txt)", names, types, new object[] { 1, "antes" }));
			Assert.Equal(1, AcessoBD.CRUD("UPDATE " + tabela + " SET txt = @txt WHERE id = @id", names, types, new object[] { 1, "depois" }));
			Assert.Equal("depois", AcessoBD.SelectScalar("SELECT txt FROM " + tabela + " WHERE id = 1"));
		}

		[Fact]
		public void FillParameters_ConvertsEachValueByItsType()
		{
			string[] names = new string[] { "@id", "@b", "@d", "@dt", "@dbl", "@num", "@big" };
			MySqlDbType[] types = new MySqlDbType[] { MySqlDbType.Int32, MySqlDbType.Bit, MySqlDbType.Date, MySqlDbType.DateTime, MySqlDbType.Double, MySqlDbType.Decimal, MySqlDbType.Int64 };
			// The first two values are strings, yet they come back as 7 and 1, which shows each
			// value is converted to its declared type rather than passed on as given.
			object[] values = new object[] { "7", "true", new DateTime(2024, 2, 29), new DateTime(2024, 2, 29, 13, 45, 30), 1.5, 12.34m, 12345678901L };
			AcessoBD.CRUD("INSERT INTO " + tabela + " (id, b, d, dt, dbl, num, big) VALUES (@id, @b, @d, @dt, @dbl, @num, @big)", names, types, values);
			// b + 0 turns the BIT into a number, so CONCAT_WS prints 1 instead of a raw bit byte.
			Assert.Equal("7|1|2024-02-29|2024-02-29 13:45:30|1.5|12.34|12345678901", AcessoBD.SelectScalar("SELECT CONCAT_WS('|', id, b + 0, d, dt, dbl, num, big) FROM " + tabela));
		}

		[Fact]
		public void FillParameters_NullValues()
		{
			AcessoBD.CRUD("INSERT INTO " + tabela + " (id, b, dbl) VALUES (@id, @b, @dbl)", new string[] { "@id", "@b", "@dbl" }, new MySqlDbType[] { MySqlDbType.Int32, MySqlDbType.Bit, MySqlDbType.Double }, new object[] { null, null, null });
			// CONCAT_WS skips NULL arguments, so three fields of 0 show that each null value was
			// stored as zero, not as NULL.
			Assert.Equal("0|0|0", AcessoBD.SelectScalar("SELECT CONCAT_WS('|', id, b + 0, dbl) FROM " + tabela));
			Assert.Throws<NullReferenceException>(() => AcessoBD.CRUD("INSERT INTO " + tabela + " (txt) VALUES (@txt)", new string[] { "@txt" }, new MySqlDbType[] { MySqlDbType.String }, new object[] { null }));
			Assert.Throws<NullReferenceException>(() => AcessoBD.CRUD("INSERT INTO " + tabela + " (big) VALUES (@big)", new string[] { "@big" }, new MySqlDbType[] { MySqlDbType.Int64 }, new object[] { null }));
		}

		[Fact]
		public void FillParameters_ArraysAreReadByTheIndexOfTheNames()
		{
			string sql = "SELECT COUNT(*) FROM " + tabela + " WHERE id = @id OR id = @outro";
			string[] names = new string[] { "@id", "@outro" };
			// The arrays are read by the index of names, so with two names and one type the second
			// lookup, at index 1, is out of range; a short values array fails the same way.
			Assert.Throws<IndexOutOfRangeException>(() => AcessoBD.SelectScalar(sql, names, new MySqlDbType[] { MySqlDbType.Int32 }, new object[] { 1, 2 }));
			Assert.Throws<IndexOutOfRangeException>(() => AcessoBD.SelectScalar(sql, names, new MySqlDbType[] { MySqlDbType.Int32, MySqlDbType.Int32 }, new object[] { 1 }));
			// With null for all three arrays and no placeholders, the statement runs without
			// parameters.
			Assert.Equal("5", AcessoBD.SelectScalar("SELECT 5", null, null, null));
		}

		[Fact]
		public void Scalars_NoRowsAndNull()
		{
			InsertTwoRows();
			string semLinhas = "SELECT txt FROM " + tabela + " WHERE id = 99";
			string nulo = "SELECT d FROM " + tabela + " WHERE id = 1";
			// SelectScalar returns the empty string both when there are no rows and when the value
			// is NULL. ExecuteScalar tells these apart: it returns null when no row exists and
			// DBNull.Value when the column is NULL.
			Assert.Equal("", AcessoBD.SelectScalar(semLinhas));
			Assert.Equal("", AcessoBD.SelectScalar(nulo));
			Assert.Null(AcessoBD.ExecuteScalar(semLinhas));
			Assert.Equal(DBNull.Value, AcessoBD.ExecuteScalar(nulo));
		}

		[Fact]
		public void WrongStatement_RaisesMySqlException()
		{
			string sql = "SELECT nada FROM " + tabela;
			// The column nada does not exist, so the server rejects the statement and each method
			// lets MySqlException reach the caller.
			Assert.Throws<MySqlException>(() => AcessoBD.ExecuteNonQuery(sql));
			Assert.Throws<MySqlException>(() => AcessoBD.ExecuteReader(sql));
			Assert.Throws<MySqlException>(() => AcessoBD.ExecuteDataSet(sql));
			Assert.Throws<MySqlException>(() => AcessoBD.GetDataTable(sql));
			Assert.Throws<MySqlException>(() => AcessoBD.SelectScalar(sql));
			Assert.Throws<MySqlException>(() => AcessoBD.ExecuteScalar(sql));
			Assert.Throws<MySqlException>(() => AcessoBD.CRUD(sql, null, null, null));
		}
	}
}
