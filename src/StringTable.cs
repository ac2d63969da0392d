namespace CalnoVik.StringProtection
{
    /// <summary>
    /// The program's hidden string table stands behind this accessor. Its contents are not part
    /// of this source and are not reconstructed or decoded here, so every index gives an empty
    /// string. Code that rests on these strings runs, but finds nothing where a hidden key, folder
    /// or text would be (see README).
    /// </summary>
    internal static class StringTable
    {
        public static string Get(int index)
        {
            return string.Empty;
        }
    }
}
