using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using Melmedex.Utilities;
using Melviren.ComponentSystem;
using Melviren.ComponentSystem.Interop;
using Color = Melmedex.Utilities.Color;
using Pos = Melviren.SceneGraphChart.Properties.Pos;

namespace Melviren.SceneGraphChart
{
    /// <summary>
    /// Schema is a public implementation of a scheme lookup.
    /// new Schema("image.png", "imagelabels.txt") can be used by an
    /// application to provide an alternative Schema to the default 
    /// Schema for SceneGraphChart.
    /// </summary>
    public class Schema : ISchema
    {
        /// <summary>
        /// Every row is the same length in the image, but a row is cut short at the first block
        /// that fails the uniform-colour check, so row lengths can differ.
        /// </summary>
        readonly List<List<Color>> _colors;        // index by [y][x], i.e colors.pos[row][col]
        readonly Dictionary<string, Entry> _labels;      // identifier for "Color.NAME" or "ColorMap.NAME"
        readonly float _gammaAdjustment;

        /// <summary>
        /// Each block is 64x64 pixels, at the middle-ish of that block the color code exists
        /// </summary>
        const UInt32 blockSize = 64;

        /// <summary>
        /// Internal Schema Entry for identifying where in the image the color lies
        /// </summary>
        struct Entry
        {
            public Boolean colorMap;
            public Pos pos;        // (x,y) [column, row]
        }

        const string colorMapPrefix = "ColorMap.";
        const string colorPrefix = "Color.";

        /// <summary>
        /// Default Schema
        /// </summary>
        public Schema()
        {
            _colors = new List<List<Color>>();
            _labels = new Dictionary<string, Entry>();
        }

        /// <summary>
        /// Constructs a new schema from a color image and its label file
        /// </summary>
        /// <param name="imageFile">the file containing the pixel-based color scheme</param>
        /// <param name="imageFileLabels">the file containing the text labels for each scheme</param>
        /// <param name="gammaAdjustment">the gamma adjustment to use</param>
        public Schema(String imageFile, String imageFileLabels, float gammaAdjustment)
        {
            // The gamma value is used as an exponent in TryGetColor. Zero or a negative value is
            // rejected here before any file is read.
            if (gammaAdjustment <= 0.0f)
                throw new ArgumentOutOfRangeException(@"The gamma adjustment needs to be greater than 0.0f");
            _gammaAdjustment = gammaAdjustment;
            imageFile = System.IO.Path.GetFullPath(imageFile);
            imageFileLabels = System.IO.Path.GetFullPath(imageFileLabels);
            _colors = LoadColors(imageFile);
            _labels = LoadColorLabels(imageFileLabels);

            // Each label position must fall inside the loaded colour grid. This is checked once
            // here so that FindColor can index the grid without checking bounds.
            foreach (KeyValuePair<String, Entry> kv in _labels)
            {
                if (kv.Value.pos.Y >= _colors.Count)
                    throw new InvalidOperationException(@"The number of rows between the color map and the label map do not match");
                if (kv.Value.pos.X >= _colors[kv.Value.pos.Y].Count)
                    throw new InvalidOperationException("The number of entries in a row between the color map and the label map do not match");
            }
        }

        /// <summary>
        /// Default constructor with no gamma correction
        /// </summary>
        /// <param name="imageFile">the file containing the pixel-based color scheme</param>
        /// <param name="imageFileLabels">the file containing the text labels for each scheme</param>
        public Schema(String imageFile, String imageFileLabels) : this(imageFile, imageFileLabels, 1.0f) { }


        List<List<Color>> LoadColors(String imageFile)
        {
            if (!File.Exists(imageFile))
                throw new ArgumentException(String.Format("{0} file does not exist", imageFile));

            List<List<Color>> colors = new List<List<Color>>();

            Components.Image image = new Components.Image();
            image.Load(imageFile);
            Components.Size imageSize;
            image.Size(out imageSize);

            // we can determine the number of columns by dividing the width by 64 (blockSize)
            // we can determine the number of rows also by dividing the height by 64 (blockSize)
            UInt32 numberOfColumns = imageSize.width / blockSize;
            UInt32 numberOfRows = imageSize.height / blockSize;

            for (UInt32 row = 0; row != numberOfRows; row++)
            {
                List<Color> rowOfColumns = new List<Color>();
                colors.Add(rowOfColumns);
                // A failed sample stops the row at that block, so any blocks after the first
                // non-uniform one in that row are never read.
                for (UInt32 col = 0; col != numberOfColumns; col++)
                {
                    Color c = TryGetColor(image, row, col);
                    if (c == null) break;
                    rowOfColumns.Add(c);
                }
            }

            return colors;
        }

        Color TryGetColor(Components.IImage image, UInt32 row, UInt32 column)
        {
            // Samples the middle of each 64-pixel block. For row 1, column 2 this is pixel (160,
            // 96), with its right and lower neighbours at (161, 96) and (160, 97).
            int x = (int)(column * 64) + 32;
            int y = (int)(row * 64) + 32;

            // grab three neighbouring sample pixels and make sure the color entry is supposed to be that color
            // the image may have artifacts which simulate a gradient
            // the gradient is there to make identifying rendering modes easier, it's an pseudo-alpha-schema, but it
            // still needs color identifiers
            Components.Color CH0;
            image.GetPixel(new Pos(x, y).ToInteropType, out CH0);
            Melmedex.Utilities.Color C0 = new Melmedex.Utilities.Color(CH0.red, CH0.green, CH0.blue, CH0.alpha);

            Components.Color CH1;
            image.GetPixel(new Pos(x + 1, y).ToInteropType, out CH1);
            Melmedex.Utilities.Color C1 = new Melmedex.Utilities.Color(CH1.red, CH1.green, CH1.blue, CH1.alpha);

            Components.Color CH2;
            image.GetPixel(new Pos(x, y + 1).ToInteropType, out CH2);
            Melmedex.Utilities.Color C2 = new Melmedex.Utilities.Color(CH2.red, CH2.green, CH2.blue, CH2.alpha);

            // A block counts as a colour only if all three samples match. Gamma is applied by
            // raising each channel to the power; a value of 1.0 returns the sample as it is.
            if (C0 == C1 && C1 == C2)
                return _gammaAdjustment != 1.0 ? new Melmedex.Utilities.Color((float)Math.Pow(CH0.red, _gammaAdjustment),
                                            (float)Math.Pow(CH0.green, _gammaAdjustment),
                                            (float)Math.Pow(CH0.blue, _gammaAdjustment),
                                            CH0.alpha) : C0;
            return null;
        }

        Dictionary<String, Entry> LoadColorLabels(String imageFileLabels)
        {
            if (!File.Exists(imageFileLabels))
                throw new ArgumentException(String.Format("{0} file does not exist", imageFileLabels));

            Dictionary<String, Entry> result = new Dictionary<String, Entry>();

            UInt32 row = 0;
            using (StreamReader ifs = new StreamReader(imageFileLabels))
            while (!ifs.EndOfStream)
            {
                UInt32 col = 0;
                String str = ifs.ReadLine();

                // split off C++ style comments
                String[] components = str.Split(new String[] { "//" }, StringSplitOptions.None);
                // A line that holds only a comment, or is empty, still takes up a row, which keeps
                // label rows lined up with image rows.
                if (String.IsNullOrWhiteSpace(components[0]))
                {
                    row++;
                    continue;
                }
                str = components[0];

                // every identifier is comma separated for a given row
                foreach (String id in str.Split(','))
                {
                    String trimmedId = id.Trim();

                    Entry e = new Entry();
                    e.pos = new Pos((int)col++, (int)row);
                    // Any identifier without the "Color." prefix is treated as a colour map.
                    // Dictionary.Add throws if the same identifier appears twice anywhere in the
                    // file.
                    e.colorMap = !trimmedId.StartsWith(colorPrefix);

                    result.Add(trimmedId, e);
                }

                row++;
            }

            return result;
        }

        // ISchema required methods
        Boolean ISchema.FindColor(String label, out Melviren.SceneGraphChart.Components.Color value)
        {
            value = new Components.Color();

            Entry entry;
            if (_labels.TryGetValue(colorPrefix + label, out entry))
            {
                // Bounds were checked in the constructor. A Schema built with no files has no
                // labels, so it never reaches this line.
                Melmedex.Utilities.Color c = _colors[entry.pos.Y][entry.pos.X];

                value.red = c.RedF;
                value.green = c.GreenF;
                value.blue = c.BlueF;
                value.alpha = c.AlphaF;
                return true;
            }
            return false;
        }

        Boolean ISchema.FindColormap(String label, out IListCpp value)
        {
            value = null;
            Entry entry;
            if (_labels.TryGetValue(colorMapPrefix + label, out entry))
            {
                ListCpp<UInt32> result = new ListCpp<UInt32>();
                value = result.Component;
                // A colour map is the whole image row at the label's position, in column order.
                // The label's column is not used.
                foreach (var col in _colors[entry.pos.Y])
                    result.Add(col.ToABGR());

                return true;
            }
            return false;
        }

        public Melmedex.Utilities.Color TryGetColor(string label)
        {
            Components.Color value;
            if (((ISchema)this).FindColor(label, out value))
            {
                return new Melmedex.Utilities.Color(value.red, value.green, value.blue, value.alpha);
            }
            return null;
        }

        public IEnumerable<Melmedex.Utilities.Color> TryGetColorMap(string label)
        {
            IListCpp value;
            if (((ISchema)this).FindColormap(label, out value))
            {
                ListCpp<UInt32> rgbas = new ListCpp<UInt32>(value);
                List<Melmedex.Utilities.Color> result = new List<Melmedex.Utilities.Color>();
                foreach (UInt32 rgba in rgbas)
                    result.Add(new Melmedex.Utilities.Color(rgba));
                return result;
            }
            return null;
        }

        String ISchema.BaseSchemaFile()
        {
            return SceneGraphAddin.SessionSettings.SchemaFilePath();
        }
    }
}
