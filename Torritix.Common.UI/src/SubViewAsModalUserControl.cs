/*
 * User control holding a lookup from types to user controls, which is empty after construction and
 * filled by callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Torritix.Common.UI
{
    public class SubViewAsModalUserControl : UserControl
    {
        public SubViewAsModalUserControl()
        {
            KnownViewModelMappings = new Dictionary<Type, UserControl>();
        }

        public Dictionary<Type, UserControl> KnownViewModelMappings { get; }
    }
}
