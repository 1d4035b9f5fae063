using System.Globalization;

public static class StringFormater
{
    /// <summary>
    /// Groups thousands with spaces, e.g. 1234567 gives "1 234 567".
    /// </summary>
    public static string NumberThousandSpaces(int number)
    {
        NumberFormatInfo format = new NumberFormatInfo { NumberGroupSeparator = " ", NumberGroupSizes = new[] { 3 } };
        return number.ToString("#,0", format);
    }
}
