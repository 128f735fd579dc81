using System;

namespace Assets.Scripts.Business.Migration
{
    /// <summary>
    /// Runs the MigrationTask classes above the stored version, in DbVersion order, when the
    /// configuration is loaded.
    /// </summary>
    public static class MigrationRunner
    {
        public static void Run(Configuration configuration)
        {
            throw new NotImplementedException();
        }
    }
}
