/*
 * Checks that coder.Encrypt followed by coder.Decrypt, with the same password, salt, hash,
 * iteration count, IV and key size, gives back the input, including an empty string.
 */
using Xunit;

public class SaveTests
{
    // Encryption round-trips with the arguments GameMenuController passes.
    [Theory]
    [InlineData("1000|100|1000|100||||0|")]
    [InlineData("")]
    public void EncryptThenDecryptGivesTheTextBackWhole(string text)
    {
        string saved = coder.Encrypt(text, "device", "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128);
        Assert.Equal(text, coder.Decrypt(saved, "device", "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 128));
    }
}
