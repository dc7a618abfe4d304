/*
 * Adapts the framework's UnitsManager to the component's units-converter interface. Convertibility
 * means that the two units have equal dimensions. Conversion factors and the user's display unit
 * for a quantity are read from UnitsManager. The preferred-units flag is fixed when the object is
 * constructed.
 */
using System;
using System.Linq;
using Melmedex.Core.Units;

namespace Melviren.SceneGraphChart
{
  public class FrameworkUnits : Melviren.SceneGraphChart.Components.IUnitsConverter
  {
    public FrameworkUnits(bool p_displayInPreferredUnits)
    {
      _displayInPreferredUnits = p_displayInPreferredUnits;
    }

    public bool IsConvertable(string fromUnits, string toUnits)
    {
      // Any exception from the dimension check is written to standard error and treated as "not
      // convertible", so callers get false instead of an exception.
      try {
        return UnitsManager.AreUnitDimensionsEqual(fromUnits, toUnits);
      }
      catch(Exception) {
        Console.Error.WriteLine(String.Format("Failed to determine convertabilty of {0} to {1}.", fromUnits, toUnits));
      }
      return false;
    }

    public void  GetConversionFactors(string quantity,  string fromUnits, string toUnits, out double multiplier, out double offset)
    {
      // Incompatible units are rejected here with a message naming both units, before any factors
      // are requested.
      if(!IsConvertable(fromUnits, toUnits))
        throw new Exception(String.Format("No valid units conversion from {0} to {1}", fromUnits, toUnits));
      // UnitsManager takes the quantity as its last argument, not its first.
      UnitsManager.GetConversionFactors(fromUnits, toUnits, quantity, out multiplier, out offset);
    }


    public bool GetDisplayInPreferredUnits()
    {
      return _displayInPreferredUnits;
    }
    
    public void GetDisplayUnits(string quantity, out string units)
    {
      units = "";
      // Null, empty or whitespace-only quantities throw before UnitsManager is consulted.
      if(string.IsNullOrWhiteSpace(quantity))
        throw new Exception("Cannot determine the display units for a null quantity type.");
      units = UnitsManager.GetUserUnitForQuantity(quantity);
    }
    
    public bool IsConsistentQuantityUnit(string quantity, string units)
    {
      if(string.IsNullOrWhiteSpace(quantity))
        throw new Exception("Cannot determine the consistency of units against a null quantity type.");
      // Consistency is tested by looking up the user's display unit for the quantity and checking
      // that it is convertible to the given units.
      string qUnit = UnitsManager.GetUserUnitForQuantity(quantity);
      return IsConvertable(qUnit, units);
    }

    private bool _displayInPreferredUnits;
  }
}
