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
        
        public static float ToUnit(this int value, Unit unit)
        {
            int floatUnit = (int) unit;

            if (floatUnit == 0)
                return value;

            return value / System.MathF.Pow(1024, floatUnit - 1);
        }
        
        public static float ToUnit(this uint value, Unit unit)
        {
            int uintUnit = (int) unit;
            
            if (uintUnit == 0)
                return value;
            
            var temp = (uint) uintUnit;
            return value / System.MathF.Pow(1024, temp - 1);
        }

        public static float ToUnit(this float value, Unit unit)
        {
            int floatUnit = (int) unit;

            if (floatUnit == 0)
                return value;
            
            return value / System.MathF.Pow(1024, floatUnit - 1);
        }
        
        public static float ToUnit(this long value, Unit unit)
        {
            int longUnit = (int) unit;

            if (longUnit == 0)
                return value;

            return value / System.MathF.Pow(1024, longUnit - 1);
        }
    }
}
