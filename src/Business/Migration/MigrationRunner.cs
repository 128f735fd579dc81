using System;
using System.Linq;

namespace Assets.Scripts.Business.Migration
{
    /// <summary>
    /// Runs the MigrationTask classes above the stored version, in DbVersion order, when the
    /// configuration is loaded.
    /// </summary>
    public static class MigrationRunner
    {
        /// <summary>
        /// The migration tasks of this assembly, in DbVersion order.
        /// </summary>
        private static MigrationTask[] GetTasks()
        {
            return typeof(MigrationTask).Assembly.GetTypes()
                .Where(k => !k.IsAbstract && typeof(MigrationTask).IsAssignableFrom(k))
                .Select(k => (MigrationTask)Activator.CreateInstance(k, true))
                .OrderBy(k => k.DbVersion)
                .ToArray();
        }

        /// <summary>
        /// The version of the newest task: a configuration made new has no older data to migrate.
        /// </summary>
        public static int LastVersion
        {
            get { return GetTasks().Select(k => k.DbVersion).DefaultIfEmpty(0).Max(); }
        }

        public static void Run(Configuration configuration)
        {
            foreach (var task in GetTasks().Where(k => k.DbVersion > configuration.DbVersion))
            {
                task.DoWork();
                if (task.SetVersion)
                {
                    configuration.DbVersion = task.DbVersion;
                    ValvatroBusiness.Instance.SaveConfiguration();
                }
            }
        }
    }
}
