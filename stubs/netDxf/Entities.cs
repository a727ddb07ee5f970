// Stand-in for the netDxf library (not served by any registry here): the entities that ts_sectioner draws.
using netDxf.Blocks;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf.Entities
{
    public abstract class EntityObject
    {
        public Layer Layer = new Layer("0");
        public AciColor Color = new AciColor(256);     // 256: the layer's colour

        internal void Write(DxfWriter dxf)
        {
            dxf.Write(0, GetType().Name.ToUpperInvariant());
            dxf.Write(8, Layer.Name);
            if (Color.Index != 256) dxf.Write(62, Color.Index);
            WriteData(dxf);
        }

        internal abstract void WriteData(DxfWriter dxf);
    }

    public class Line : EntityObject
    {
        private readonly Vector3d start, end;
        public short LineWeight = -1;                  // -1: the layer's line weight

        public Line(Vector3d start, Vector3d end)
        {
            this.start = start;
            this.end = end;
        }

        internal override void WriteData(DxfWriter dxf)
        {
            if (dxf.Version != DxfVersion.AutoCad12) dxf.Write(370, LineWeight);
            dxf.Point(10, start);
            dxf.Point(11, end);
        }
    }

    public class Point : EntityObject
    {
        private readonly Vector3d location;

        public Point(Vector3d location)
        {
            this.location = location;
        }

        internal override void WriteData(DxfWriter dxf)
        {
            dxf.Point(10, location);
        }
    }

    public class Circle : EntityObject
    {
        private readonly Vector3d center;
        private readonly double radius;

        public Circle(Vector3d center, double radius)
        {
            this.center = center;
            this.radius = radius;
        }

        internal override void WriteData(DxfWriter dxf)
        {
            dxf.Point(10, center);
            dxf.Write(40, radius);
        }
    }

    public class Text : EntityObject
    {
        private readonly string value;
        private readonly Vector3d position;
        private readonly double height;
        internal readonly TextStyle Style;
        public TextAlignment Alignment;

        public Text(string value, Vector3d position, double height, TextStyle style)
        {
            this.value = value;
            this.position = position;
            this.height = height;
            Style = style;
        }

        internal override void WriteData(DxfWriter dxf)
        {
            // Only MiddleLeft and MiddleRight change the horizontal code, and only TopCenter and
            // BottomCenter change the vertical one. Every other alignment, TopLeft included, is
            // written as middle center here, unlike netDxf, which writes each alignment's own
            // codes.
            int horizontal = Alignment == TextAlignment.MiddleLeft ? 0 : Alignment == TextAlignment.MiddleRight ? 2 : 1;
            int vertical = Alignment == TextAlignment.TopCenter ? 3 : Alignment == TextAlignment.BottomCenter ? 1 : 2;
            dxf.Point(10, position);
            dxf.Write(40, height);
            dxf.Write(1, value);
            dxf.Write(7, Style.Name);
            dxf.Write(72, horizontal);
            dxf.Point(11, position);
            dxf.Write(73, vertical);
        }
    }

    public class Insert : EntityObject
    {
        internal readonly Block Block;
        private readonly Vector3d position;

        public Insert(Block block, Vector3d position)
        {
            Block = block;
            this.position = position;
        }

        internal override void WriteData(DxfWriter dxf)
        {
            dxf.Write(2, Block.Name);
            dxf.Point(10, position);
        }
    }
}
