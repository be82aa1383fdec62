/*
 * Points the tests at their database once per test process. The first Connect redirects the
 * settings folder, then saves and selects the CodeSchedule connection; later calls return at once.
 * Execute runs raw SQL after calling Connect. Parallel tests are turned off because all of them
 * share this database and the static settings.
 */
using BrireTor.Common.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrireTor.CodeSchedule.Tests
{
    /// <summary>
    /// Selects the database that the README's setup made (stubs/mariadb.sh), in a settings file of the tests' own.
    /// </summary>
    public static class TestDatabase
    {
        private static SettingsFolder m_oFolder;

        public static void Connect()
        {
            if (m_oFolder != null)
            {
                return;
            }
            m_oFolder = new SettingsFolder();
            ConnectionString connection = new ConnectionString();
            connection.Name = "CodeSchedule";
            connection.DataSource = "localhost";
            connection.InitialCatalog = "codeschedule";
            connection.UserId = "codeschedule";
            connection.Password = "codeschedule";
            ConnectionManager manager = new ConnectionManager();
            manager.SaveConnectionString(connection);
            manager.SelectConnectionString(connection);
        }

        public static void Execute(string SQL)
        {
            Connect();
            using (SqlDataProvider provider = new SqlDataProvider())
            {
                provider.ExecuteSQL(SQL);
            }
        }
    }
}
