/*
 * Extension methods that scale a number down by powers of 1024, for example to show a byte count
 * in kilo, mega or giga units, and return a float.
 */
namespace AutoUpdater
{
    public static class ConversionExtensions
    {
        public enum Unit
        {
            Default = 0,
            Standard = 1,
            Kilo = 2,
            Mega = 3,
            Giga = 4
        }
        
        /// <summary>
        /// The unit's integer value minus one is the exponent: 3145728.ToUnit(Unit.Mega) divides by
        /// 1024^2 = 1048576 and gives 3. Standard divides by 1024^0 = 1, so it returns the same
        /// value as Default.
        /// </summary>
        public static float ToUnit(this int value, Unit unit)
        {
            int unitNumber = (int) unit;

            if (unitNumber == 0)
                return value;

            return value / System.MathF.Pow(1024, unitNumber - 1);
        }
        
        /// <summary>
        /// Follows the same rule as the int overload.
        /// </summary>
        public static float ToUnit(this uint value, Unit unit)
        {
            int unitNumber = (int) unit;
            
            if (unitNumber == 0)
                return value;
            
            return value / System.MathF.Pow(1024, unitNumber - 1);
        }

        public static float ToUnit(this float value, Unit unit)
        {
            int unitNumber = (int) unit;

            if (unitNumber == 0)
                return value;
            
            return value / System.MathF.Pow(1024, unitNumber - 1);
        }
        
        public static float ToUnit(this long value, Unit unit)
        {
            int unitNumber = (int) unit;

            if (unitNumber == 0)
                return value;

            return value / System.MathF.Pow(1024, unitNumber - 1);
        }
    }
}
