/*
 * Migration step to version 1 that deletes the current collection's local cache file, resets that
 * collection's last synchronisation date to zero ticks, and saves the configuration.
 */
using System;
using System.IO;

namespace Assets.Scripts.Business.Migration
{
    internal class MigrationToV01 : MigrationTask
    {
        public override bool SetVersion
        {
            get { return true; }
        }

        public override int DbVersion
        {
            get { return 1; }
        }

        protected internal override void DoWork()
        {
            // Each missing folder or file ends the step early; the synchronisation date is then
            // left unchanged and nothing is saved.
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
            File.Delete(pathFile);

            var collectionDate = ValvatroBusiness.Instance.Configuration.GetCollectionDate(ValvatroBusiness.Instance.Collection);

            // DateTime.MinValue.Ticks is 0.
            collectionDate.DateLastSynchro = DateTime.MinValue.Ticks;

            ValvatroBusiness.Instance.SaveConfiguration();
        }
    }
}
