using System;

namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    public class PcMediaInfoHelper : AbstractMediaInfoHelper
    {
        public override void UMountAllIsos()
        {
            throw new NotImplementedException();
        }
    }
}
