/*
 * Base for data providers that keep a connection string and must implement raw SQL execution.
 */
using System;
using System.Linq.Expressions;

namespace BrireTor.Common.Data
{
    public abstract class DataProviderBase
	{
		protected string _connectionString;

		#region 构造子
		public DataProviderBase()
		{
		}

        /// <summary>
        /// Rejects a null or empty connection string. The parameterless constructor and the
        /// ConnectionString setter do no such check.
        /// </summary>
        public DataProviderBase(string connectionString)
		{
			if (connectionString != null && connectionString != string.Empty)
			{
				_connectionString = connectionString;
			}
			else
			{
				throw new Exception("Connection string not valid.");
			}
		}
		#endregion

		#region 属性

		public string ConnectionString
		{
			get
			{
				return _connectionString;
			}
			set
			{
				_connectionString = value;
			}
		}

		#endregion

        abstract public void ExecuteSQL(string SQL);

    }
}
