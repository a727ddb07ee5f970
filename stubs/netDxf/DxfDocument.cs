// Stand-in for the netDxf library (not served by any registry here): only the members that ts_sectioner calls.
// DxfDocument.Save writes a plain ASCII DXF file: header, LAYER and STYLE tables, blocks and entities.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using netDxf.Blocks;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf.Header
{
    public enum DxfVersion { AutoCad12, AutoCad2007 }
}

namespace netDxf
{
    public struct Vector3d
    {
        public double X, Y, Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class AciColor
    {
        public short Index;

        public AciColor(short index)
        {
            Index = index;
        }
    }

    public enum TextAlignment { TopCenter, BottomCenter, MiddleLeft, MiddleRight }

    public class DxfDocument
    {
        private readonly List<EntityObject> entities = new List<EntityObject>();

        public void AddEntity(EntityObject entity)
        {
            entities.Add(entity);
        }

        /// <summary>
        /// Writes only a minimal DXF: a HEADER holding just $ACADVER, the LTYPE, LAYER and STYLE
        /// tables, then BLOCKS and ENTITIES. It writes no entity handles and no OBJECTS section,
        /// unlike netDxf, which gives every object a handle and writes the full set of tables and
        /// sections for the chosen version.
        /// </summary>
        public void Save(string file, DxfVersion version)
        {
            // the program makes a new Layer or Block object for each use of a name: each name is written once, as first met
            var layers = new Dictionary<string, Layer> { { "0", new Layer("0") } };
            var styles = new Dictionary<string, TextStyle>();
            var blocks = new Dictionary<string, Block>();
            var all = new List<EntityObject>(entities);
            for (int i = 0; i < all.Count; i++)
            {
                if (!layers.ContainsKey(all[i].Layer.Name)) layers.Add(all[i].Layer.Name, all[i].Layer);
                var text = all[i] as Text;
                if (text != null && !styles.ContainsKey(text.Style.Name)) styles.Add(text.Style.Name, text.Style);
                var insert = all[i] as Insert;
                if (insert != null && !blocks.ContainsKey(insert.Block.Name))
                {
                    blocks.Add(insert.Block.Name, insert.Block);
                    all.AddRange(insert.Block.Entities);
                }
            }

            using (var writer = new StreamWriter(file, false))
            {
                var dxf = new DxfWriter(writer, version);
                dxf.Section("HEADER");
                dxf.Write(9, "$ACADVER");
                dxf.Write(1, version == DxfVersion.AutoCad12 ? "AC1009" : "AC1021");
                dxf.Write(0, "ENDSEC");

                dxf.Section("TABLES");
                dxf.Table("LTYPE", 1);
                dxf.Write(0, "LTYPE");
                dxf.Write(2, "CONTINUOUS");
                dxf.Write(70, 0);
                dxf.Write(3, "Solid line");
                dxf.Write(72, 65);
                dxf.Write(73, 0);
                dxf.Write(40, 0.0);
                dxf.Write(0, "ENDTAB");
                dxf.Table("LAYER", layers.Count);
                foreach (Layer layer in layers.Values)
                {
                    dxf.Write(0, "LAYER");
                    dxf.Write(2, layer.Name);
                    dxf.Write(70, layer.IsFrozen ? 1 : 0);
                    dxf.Write(62, layer.IsVisible ? layer.Color.Index : -layer.Color.Index);
                    dxf.Write(6, "CONTINUOUS");
                }
                dxf.Write(0, "ENDTAB");
                dxf.Table("STYLE", styles.Count);
                foreach (TextStyle style in styles.Values)
                {
                    dxf.Write(0, "STYLE");
                    dxf.Write(2, style.Name);
                    dxf.Write(70, 0);
                    dxf.Write(40, 0.0);
                    dxf.Write(41, 1.0);
                    dxf.Write(50, 0.0);
                    dxf.Write(71, 0);
                    dxf.Write(42, 0.2);
                    dxf.Write(3, style.Font);
                    dxf.Write(4, "");
                }
                dxf.Write(0, "ENDTAB");
                dxf.Write(0, "ENDSEC");

                dxf.Section("BLOCKS");
                foreach (Block block in blocks.Values)
                {
                    dxf.Write(0, "BLOCK");
                    dxf.Write(8, "0");
                    dxf.Write(2, block.Name);
                    dxf.Write(70, 0);
                    dxf.Point(10, new Vector3d(0, 0, 0));
                    dxf.Write(3, block.Name);
                    foreach (EntityObject entity in block.Entities) entity.Write(dxf);
                    dxf.Write(0, "ENDBLK");
                    dxf.Write(8, "0");
                }
                dxf.Write(0, "ENDSEC");

                dxf.Section("ENTITIES");
                foreach (EntityObject entity in entities) entity.Write(dxf);
                dxf.Write(0, "ENDSEC");
                dxf.Write(0, "EOF");
            }
        }
    }

    // writes group code / value pairs
    internal class DxfWriter
    {
        private readonly TextWriter writer;
        internal readonly DxfVersion Version;

        internal DxfWriter(TextWriter writer, DxfVersion version)
        {
            this.writer = writer;
            Version = version;
        }

        internal void Write(int code, object value)
        {
            writer.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            writer.WriteLine(value is double ? ((double)value).ToString("0.0##############", CultureInfo.InvariantCulture) : value.ToString());
        }

        internal void Point(int code, Vector3d point)
        {
            Write(code, point.X);
            Write(code + 10, point.Y);
            Write(code + 20, point.Z);
        }

        internal void Section(string name)
        {
            Write(0, "SECTION");
            Write(2, name);
        }

        internal void Table(string name, int count)
        {
            Write(0, "TABLE");
            Write(2, name);
            Write(70, count);
        }
    }
}
