/*
 * Data node for one entry: identity, names, icon, button type and path, with Children holding
 * nested entries so that elements form a tree.
 */
using System;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business.MireVideo
{
    public class MireVideoElement
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Icon { get; set; }

        public ButtonType Type { get; set; }

        public string Path { get; set; }

        public MireVideoList Children { get; set; }
    }
}
