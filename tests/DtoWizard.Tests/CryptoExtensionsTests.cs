/*
 * Checks the string extension Decrypt. A value starting with cipher- is decrypted with the context
 * key, whether that key is shorter or longer than 16 characters. Any other value comes back
 * unchanged.
 */
using DtoWizard;
using Xunit;

namespace DtoWizard.Tests
{
    public class CryptoExtensionsTests
    {
        // Made once with openssl enc -aes-128-cbc, the key padded (or cut) to 16 characters as Get128bitKey does.
        [Theory]
        [InlineData("cipher-WmAX+DhY7hM5S6gcDKD0hLi3r0Kk04uTXOp38ICTTMMDGAtswUCtL9G6Ia/MeOLfZH2I/VkwR698CpTvPcciuQ==", "cle")]
        [InlineData("cipher-j5Mjokk/qpL3ck3pFaVFSNah6rlNSYTWYKD7F2prgHmBRsba0Y5qUueEpMos2ntbhM82c1H9o7KIg8g+GdL0lg==", "une-cle-bien-plus-longue-que-seize")]
        public void Decrypt_CipherValue_GivesPlainText(string value, string contextKey)
        {
            Assert.Equal("Server=127.0.0.1;Password=secret;", value.Decrypt(contextKey));
        }

        [Fact]
        public void Decrypt_ValueWithoutPrefix_IsUnchanged()
        {
            Assert.Equal("Server=127.0.0.1;", "Server=127.0.0.1;".Decrypt("cle"));
        }
    }
}
