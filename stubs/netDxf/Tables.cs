// Stand-in for the netDxf library (not served by any registry here): layers, text styles and blocks.
using System.Collections.Generic;
using netDxf.Entities;

namespace netDxf.Tables
{
    public class Layer
    {
        public readonly string Name;
        public AciColor Color = new AciColor(7);
        public bool IsVisible = true;
        public bool IsFrozen;

        public Layer(string name)
        {
            Name = name;
        }
    }

    public class TextStyle
    {
        public readonly string Name;
        public readonly string Font;

        public TextStyle(string name, string font)
        {
            Name = name;
            Font = font;
        }
    }
}

namespace netDxf.Blocks
{
    public class Block
    {
        public readonly string Name;
        public readonly List<EntityObject> Entities = new List<EntityObject>();

        public Block(string name)
        {
            Name = name;
        }
    }
}
