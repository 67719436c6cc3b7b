/*
 * Runs SQL against a MySQL database through a set of static helpers that all follow one pattern:
 * GetDbConnection opens a new connection from the "ConxaoMySQLDesenv" connection string, the
 * helper runs one command on it, and a finally block disposes the connection before the result is
 * returned. The results are therefore always fully loaded, detached values (DataTable, DataSet,
 * reader over a DataTable, scalar or affected-row count), never live readers. Parameterised
 * helpers pass parallel arrays of names, types and values to FillParameters. Exceptions are
 * recorded with ProjectData.SetProjectError and rethrown.
 */
namespace DAL
{
	using Microsoft.VisualBasic.CompilerServices;
	using MySql.Data.MySqlClient;
	using System;
	using System.Configuration;
	using System.Data;
	using System.Runtime.CompilerServices;

	public class AcessoBD
	{
		public AcessoBD()
		{
		}

		/// <summary>
		/// Returns an already opened connection, and the caller owns it; every helper here disposes
		/// it in its own finally block.
		/// </summary>
		public static MySqlConnection GetDbConnection()
		{
			MySqlConnection dbConnection;
			try
			{
				dbConnection = new MySqlConnection(ConfigurationManager.ConnectionStrings["ConxaoMySQLDesenv"].ConnectionString);
				dbConnection.Open();
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				throw exception1;
			}
			return dbConnection;
		}

		/// <summary>
		/// Buffers the whole result in a DataTable and returns that table's reader, so the caller
		/// can still read rows after the connection is disposed below.
		/// </summary>
		public static IDataReader ExecuteReader(string sql)
		{
			IDataReader dataReader;
			IDataReader dataReader1 = null;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					{
						dataReader1 = mySqlCommand.ExecuteReader();
						DataTable dataTable = new DataTable();
						dataTable.Load(dataReader1);
						dataReader = dataTable.CreateDataReader();
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw exception1;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return dataReader;
		}

		/// <summary>
		/// Returns the affected-row count reported by MySqlCommand.ExecuteNonQuery; any failure is
		/// rethrown, never returned as a value.
		/// </summary>
		public static int ExecuteNonQuery(string sql)
		{
			int num = -1;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					{
						num = mySqlCommand.ExecuteNonQuery();
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw exception1;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return num;
		}

		/// <summary>
		/// Fills one DataTable per result set the SQL returns; the adapter uses the connection
		/// GetDbConnection already opened.
		/// </summary>
		public static DataSet ExecuteDataSet(string sql)
		{
			DataSet dataSet;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(mySqlCommand))
					{
						dataSet = new DataSet();
						mySqlDataAdapter.Fill(dataSet);
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw exception1;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return dataSet;
		}

		public static DataSet ExecuteDataSet()
		{
			MySqlDataAdapter mySqlDataAdapter = null;
			IDbCommand mySqlCommand = new MySqlCommand();
			DataSet dataSet = null;
			try
			{
				mySqlDataAdapter = new MySqlDataAdapter();
				mySqlDataAdapter.SelectCommand = (MySqlCommand)mySqlCommand;
				dataSet = new DataSet();
				mySqlDataAdapter.Fill(dataSet);
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				throw exception1;
			}
			return dataSet;
		}

		public static DataTable GetDataTable(string sql, string[] parameterNames, MySqlDbType[] tipoParametros, object[] parameterVals)
		{
			DataTable dataTable;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(sql, dbConnection))
					{
						DataTable dataTable1 = new DataTable();
						// Parameters must be added to the adapter's SelectCommand before Fill runs
						// the query.
						AcessoBD.FillParameters(mySqlDataAdapter.SelectCommand, parameterNames, tipoParametros, parameterVals);
						mySqlDataAdapter.Fill(dataTable1);
						dataTable = dataTable1;
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return dataTable;
		}

		public static DataTable GetDataTable(string sql)
		{
			DataTable dataTable;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter(sql, dbConnection))
					{
						DataTable dataTable1 = new DataTable();
						mySqlDataAdapter.Fill(dataTable1);
						dataTable = dataTable1;
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return dataTable;
		}

		/// <summary>
		/// Same parallel-array contract as the parameterised GetDataTable.
		/// </summary>
		public static string SelectScalar(string sql, string[] parameterNames, MySqlDbType[] parametrosTipos, object[] parameterVals)
		{
			string str;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					{
						AcessoBD.FillParameters(mySqlCommand, parameterNames, parametrosTipos, parameterVals);
						// Convert.ToString turns both a missing row (null) and a database NULL
						// (DBNull) into an empty string, so callers cannot tell those cases from a
						// stored empty value.
						str = Convert.ToString(RuntimeHelpers.GetObjectValue(mySqlCommand.ExecuteScalar()));
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return str;
		}

		public static string SelectScalar(string sql)
		{
			string str;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					{
						str = Convert.ToString(RuntimeHelpers.GetObjectValue(mySqlCommand.ExecuteScalar()));
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return str;
		}

		/// <summary>
		/// Returns the raw first column of the first row: null when no row comes back, DBNull.Value
		/// when the column is NULL.
		/// </summary>
		public static object ExecuteScalar(string sql)
		{
			object obj;
			MySqlConnection dbConnection = AcessoBD.GetDbConnection();
			try
			{
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					{
						obj = mySqlCommand.ExecuteScalar();
					}
				}
				catch (Exception exception1)
				{
					ProjectData.SetProjectError(exception1);
					throw;
				}
			}
			finally
			{
				if (dbConnection != null)
				{
					dbConnection.Dispose();
				}
			}
			return obj;
		}

		/// <summary>
		/// Runs an INSERT, UPDATE or DELETE with parallel-array parameters and returns the
		/// affected-row count.
		/// </summary>
		public static int CRUD(string sql, string[] parameterNames, MySqlDbType[] tipo, object[] parameterVals)
		{
			int num;
			// This outer catch also covers the GetDbConnection call; the inner finally disposes
			// the connection before the catch runs.
			try
			{
				MySqlConnection dbConnection = AcessoBD.GetDbConnection();
				try
				{
					using (MySqlCommand mySqlCommand = new MySqlCommand(sql, dbConnection))
					{
						AcessoBD.FillParameters(mySqlCommand, parameterNames, tipo, parameterVals);
						num = mySqlCommand.ExecuteNonQuery();
					}
				}
				finally
				{
					if (dbConnection != null)
					{
						dbConnection.Dispose();
					}
				}
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				throw exception1;
			}
			return num;
		}

		/// <summary>
		/// Binds parameters by converting each value to a CLR type chosen by tipo[i]; AddWithValue
		/// then infers the MySQL type from that converted value, so tipo only steers the
		/// conversion. A null parameterNames adds nothing.
		/// </summary>
		private static void FillParameters(MySqlCommand command, string[] parameterNames, MySqlDbType[] tipo, object[] parameterVals)
		{
			try
			{
				checked
				{
					if (parameterNames != null)
					{
						// The loop is bounded by parameterNames only, so tipo and parameterVals
						// must be at least as long, or indexing throws IndexOutOfRangeException.
						int num = parameterNames.Length - 1;
						for (int i = 0; i <= num; i++)
						{
							if (tipo[i] == MySqlDbType.Int32)
							{
								// Uses the Visual Basic conversion rules, so a string such as "12"
								// becomes 12 and a non-numeric string throws.
								command.Parameters.AddWithValue(parameterNames[i], Conversions.ToInteger(parameterVals[i]));
							}
							else if (tipo[i] == MySqlDbType.String)
							{
								// A null value throws NullReferenceException here and in the
								// fallback branch, so callers cannot bind NULL through these
								// branches.
								command.Parameters.AddWithValue(parameterNames[i], parameterVals[i].ToString());
							}
							else if (tipo[i] == MySqlDbType.Bit)
							{
								command.Parameters.AddWithValue(parameterNames[i], Convert.ToBoolean(RuntimeHelpers.GetObjectValue(parameterVals[i])));
							}
							else if (tipo[i] == MySqlDbType.Date)
							{
								// Date and DateTime both bind a DateTime; AddWithValue cannot tell
								// them apart, so no time-of-day is dropped here.
								command.Parameters.AddWithValue(parameterNames[i], Convert.ToDateTime(RuntimeHelpers.GetObjectValue(parameterVals[i])));
							}
							else if (tipo[i] == MySqlDbType.DateTime)
							{
								command.Parameters.AddWithValue(parameterNames[i], Convert.ToDateTime(RuntimeHelpers.GetObjectValue(parameterVals[i])));
							}
							else if (tipo[i] == MySqlDbType.Double)
							{
								command.Parameters.AddWithValue(parameterNames[i], Convert.ToDouble(RuntimeHelpers.GetObjectValue(parameterVals[i])));
							}
							else if (tipo[i] == MySqlDbType.Decimal)
							{
								command.Parameters.AddWithValue(parameterNames[i], Convert.ToDecimal(RuntimeHelpers.GetObjectValue(parameterVals[i])));
							}
							else
							{
								// Any other type, e.g. MySqlDbType.Int64, is bound as its
								// ToString() text, e.g. 5L becomes "5".
								command.Parameters.AddWithValue(parameterNames[i], parameterVals[i].ToString());
							}
						}
					}
				}
			}
			catch (Exception exception1)
			{
				ProjectData.SetProjectError(exception1);
				throw exception1;
			}
		}
	}
}
