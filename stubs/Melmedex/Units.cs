// Stand-in for the Melmedex host application: units. Conversions come from the UnitsNet package; the user's
// unit for each quantity is the stand-in's own setting (UserUnits), else the quantity's base unit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnitsNet;

namespace Melmedex.Core.Units
{
    /// <summary>A value with its unit.</summary>
    public class Quantity
    {
        public Quantity(double value, string unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; private set; }
        public string Unit { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", Value, Unit);
        }
    }

    public static class UnitsManager
    {
        /// <summary>The user's preferred unit per quantity name, e.g. "Length" → "mm".</summary>
        public static readonly Dictionary<string, string> UserUnits = new Dictionary<string, string>();

        static Enum Parse(QuantityInfo info, string unit)
        {
            Enum value;
            return UnitParser.Default.TryParse(unit, info.UnitType, CultureInfo.InvariantCulture, out value) ? value : null;
        }

        /// <summary>The quantity (preferring the named one) in which both units are known; an unknown unit throws.</summary>
        static QuantityInfo Find(string fromUnits, string toUnits, string quantity)
        {
            var candidates = UnitsNet.Quantity.Infos.Where(i => Parse(i, fromUnits) != null).ToList();
            if (candidates.Count == 0)
                throw new ArgumentException(string.Format("Unknown unit {0}.", fromUnits));
            if (!UnitsNet.Quantity.Infos.Any(i => Parse(i, toUnits) != null))
                throw new ArgumentException(string.Format("Unknown unit {0}.", toUnits));
            return candidates.Where(i => Parse(i, toUnits) != null).OrderBy(i => i.Name == quantity ? 0 : 1).FirstOrDefault();
        }

        public static bool AreUnitDimensionsEqual(string fromUnits, string toUnits)
        {
            return Find(fromUnits, toUnits, null) != null;
        }

        /// <summary>to = from * multiplier + offset.</summary>
        public static void GetConversionFactors(string fromUnits, string toUnits, string quantity, out double multiplier, out double offset)
        {
            QuantityInfo info = Find(fromUnits, toUnits, quantity);
            if (info == null)
                throw new ArgumentException(string.Format("{0} cannot be converted to {1}.", fromUnits, toUnits));
            Enum from = Parse(info, fromUnits), to = Parse(info, toUnits);
            offset = UnitsNet.Quantity.From(0, from).As(to);
            multiplier = UnitsNet.Quantity.From(1, from).As(to) - offset;
        }

        public static string GetUserUnitForQuantity(string quantity)
        {
            string unit;
            if (UserUnits.TryGetValue(quantity, out unit))
                return unit;
            QuantityInfo info = UnitsNet.Quantity.Infos.FirstOrDefault(i => i.Name == quantity);
            if (info == null)
                throw new ArgumentException(string.Format("Unknown quantity {0}.", quantity));
            return UnitAbbreviationsCache.Default.GetDefaultAbbreviation(info.UnitType, Convert.ToInt32(info.BaseUnitInfo.Value), CultureInfo.InvariantCulture);
        }
    }
}
