// Stand-in for the Melmedex host application: units. Conversions come from the UnitsNet package; the user's
// unit for each quantity is the quantity's base unit.
using System;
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
        static Enum Parse(QuantityInfo info, string unit)
        {
            Enum value;
            return UnitParser.Default.TryParse(unit, info.UnitType, CultureInfo.InvariantCulture, out value) ? value : null;
        }

        /// <summary>
        /// The quantity (preferring the named one) in which both units are known, with the two units parsed in it,
        /// or null when none knows both; an unknown unit throws.
        /// </summary>
        static Tuple<Enum, Enum> Find(string fromUnits, string toUnits, string quantity)
        {
            var parsed = UnitsNet.Quantity.Infos.Select(i => new { Info = i, From = Parse(i, fromUnits), To = Parse(i, toUnits) }).ToList();
            if (!parsed.Any(p => p.From != null))
                throw new ArgumentException(string.Format("Unknown unit {0}.", fromUnits));
            if (!parsed.Any(p => p.To != null))
                throw new ArgumentException(string.Format("Unknown unit {0}.", toUnits));
            return parsed.Where(p => p.From != null && p.To != null).OrderBy(p => p.Info.Name == quantity ? 0 : 1)
                .Select(p => Tuple.Create(p.From, p.To)).FirstOrDefault();
        }

        public static bool AreUnitDimensionsEqual(string fromUnits, string toUnits)
        {
            return Find(fromUnits, toUnits, null) != null;
        }

        /// <summary>to = from * multiplier + offset.</summary>
        public static void GetConversionFactors(string fromUnits, string toUnits, string quantity, out double multiplier, out double offset)
        {
            Tuple<Enum, Enum> units = Find(fromUnits, toUnits, quantity);
            if (units == null)
                throw new ArgumentException(string.Format("{0} cannot be converted to {1}.", fromUnits, toUnits));
            offset = UnitsNet.Quantity.From(0, units.Item1).As(units.Item2);
            multiplier = UnitsNet.Quantity.From(1, units.Item1).As(units.Item2) - offset;
        }

        public static string GetUserUnitForQuantity(string quantity)
        {
            QuantityInfo info = UnitsNet.Quantity.Infos.FirstOrDefault(i => i.Name == quantity);
            if (info == null)
                throw new ArgumentException(string.Format("Unknown quantity {0}.", quantity));
            return UnitAbbreviationsCache.Default.GetDefaultAbbreviation(info.UnitType, Convert.ToInt32(info.BaseUnitInfo.Value), CultureInfo.InvariantCulture);
        }
    }
}
