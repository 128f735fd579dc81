/*
 * Migration step to version 2 that rewrites the current collection's local cache file without any
 * line ending in .iso.
 */
using System;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Business.Migration
{
    internal class MigrationToV02 : MigrationTask
    {
        public override bool SetVersion
        {
            get { return true; }
        }

        public override int DbVersion
        {
            get { return 2; }
        }

        protected internal override void DoWork()
        {
            var userFolder = BusinessPath.GetUserPath(ValvatroBusiness.Instance.AuthKey);
            if (!Directory.Exists(userFolder))
            {
                return;
            }

            userFolder = Path.Combine(userFolder, ValvatroBusiness.Instance.Collection);
            if (!Directory.Exists(userFolder))
            {
                return;
            }

            var pathFile = Path.Combine(userFolder, "LocalCacheDB.dat");
            if (!File.Exists(pathFile))
            {
                return;
            }

            // The match ignores case, so a line ending in .ISO or .Iso is dropped too; the whole
            // file is read into memory before it is overwritten, and a missing folder or file
            // skips the step.
            var lines = File.ReadAllLines(pathFile).Where(k => !k.EndsWith(".iso", StringComparison.OrdinalIgnoreCase)).ToArray();

            File.WriteAllLines(pathFile, lines);
        }
    }
}
