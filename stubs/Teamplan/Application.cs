// Stand-in for the Teamplan host's interop assembly: the application with its open project and
// its ribbon, held in memory. The host is not on these machines and is not rebuilt.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Teamplan
{
    public enum ppMacroButtonType { ppCSAddInMacroFile }

    public class Application
    {
        public Project ActiveProject;

        public CommandBars CommandBars = new CommandBars();
    }

    public class CommandBars
    {
        private readonly List<CommandBar> Bars = new List<CommandBar> { new CommandBar() };

        /// <summary>Item(0) is the ribbon.</summary>
        public CommandBar Item(int index)
        {
            return Bars[index];
        }
    }

    public class CommandBar
    {
        public RibbonList<RibbonTab> RibbonTabs = new RibbonList<RibbonTab>();
    }

    /// <summary>The ribbon's tabs or a tab's groups, in order.</summary>
    public class RibbonList<T> : IEnumerable<T> where T : new()
    {
        private readonly List<T> Items = new List<T>();

        public int Count => Items.Count;

        /// <summary>Inserts a new item at index and returns it.</summary>
        public T Add(int index)
        {
            T item = new T();
            Items.Insert(index, item);
            return item;
        }

        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RibbonTab
    {
        public string Name = "";
        public bool Visible;
        public RibbonList<RibbonGroup> RibbonGroups = new RibbonList<RibbonGroup>();
    }

    public class RibbonGroup
    {
        public string Name = "";
        public bool Visible;
        public Controls Controls = new Controls();
    }

    public class Controls : IEnumerable<CommandBarControl>
    {
        private readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        /// <summary>Adds a button that runs macro, at the 1-based position, and returns it.</summary>
        public CommandBarControl AddMacroButton(ppMacroButtonType type, string macro, int position)
        {
            var button = new CommandBarControl { Parameter = "!" + macro };
            Items.Insert(System.Math.Min(position - 1, Items.Count), button);
            return button;
        }

        public IEnumerator<CommandBarControl> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CommandBarControl
    {
        public string Caption = "";
        public string DescriptionText = "";
        public bool Visible;
        public string Parameter = "";
        public Icon Icon;

        public void SetIconFromFile(string path)
        {
            Icon = new Icon(path);
        }
    }
}
