namespace TortaVia.Utility.EnDeCryption
{
    /// <summary>
    /// Placeholder for the platform's own password cipher, which hides the settings' passwords
    /// and is deliberately not reproduced here: Decode passes its input through unchanged, so the
    /// shipped settings hold their passwords Base64-encoded only.
    /// </summary>
    public static class DeEnCode
    {
        public static string Decode(string value)
        {
            return value;
        }
    }
}
