/*
 * Unit tests for the shared helpers. They cover a Cryptographer round trip, ChunkyFile reads and
 * writes at offsets beyond 2^31 and with bad arguments, and the timing of
 * AsyncUtils.WaitUntilTrue. They also cover ToUnit conversions, Logger.Assert and how three
 * authenticators decide on the server's side. Tests that check logged messages read the console
 * through CaptureLog.
 */
using System;
using System.IO;
using System.Linq;
using AutoUpdater.Authentication;
using Xunit;
using static AutoUpdater.Tests.Helpers;

namespace AutoUpdater.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void CryptographerDecryptsWhatItEncrypted()
        {
            // The text holds a space, "+", "/" and "=", so the round trip must keep those
            // characters.
            string secret = Cryptographer.Encrypt("pass word+/=", "key");

            Assert.NotEqual("pass word+/=", secret);
            Assert.Equal("pass word+/=", Cryptographer.Decrypt(secret, "key"));
        }

        [Fact]
        public void ChunksReadAndWrittenAtTheirOffsetsReproduceTheFile()
        {
            string root = NewFolder();
            string source = Path.Combine(root, "source.bin");
            string copy = Path.Combine(root, "copy.bin");
            // The bytes repeat every 256, which doesn't divide 1000, so a chunk written at a wrong
            // offset would change the copy.
            byte[] content = Enumerable.Range(0, 2500).Select(i => (byte) i).ToArray();
            File.WriteAllBytes(source, content);
            File.WriteAllBytes(copy, new byte[0]);

            // Chunks go from last to first: chunk 2 holds 500 bytes at 2000, then chunk 1 at 1000,
            // then chunk 0 at 0. The first write lands past the empty copy's end, so WriteChunk
            // must grow the file.
            for (int index = 2; index >= 0; index--)
            {
                (byte[] data, long offset) = ChunkyFile.ReadChunk(source, index, 1000).Result;
                Assert.Equal(index * 1000, offset);
                Assert.True(ChunkyFile.WriteChunk(copy, data, offset).Result);
            }

            Assert.Equal(content, File.ReadAllBytes(copy));

            // A file past 2 GB (sparse, so it takes no room): its last chunk starts at 2^31.
            string large = Path.Combine(root, "large.bin");
            using (FileStream stream = File.Create(large))
            {
                stream.Position = 2147483648L;
                stream.Write(content, 0, 10);
            }

            (byte[] tail, long tailOffset) = ChunkyFile.ReadChunk(large, 2048, 1048576).Result;
            Assert.Equal(2147483648L, tailOffset);
            Assert.Equal(content.Take(10), tail);
            Assert.True(ChunkyFile.WriteChunk(copy, tail, tailOffset).Result);
            // The copy grows to 2147483648 + 10 = 2147483658 bytes.
            Assert.Equal(2147483658L, new FileInfo(copy).Length);
        }

        [Fact]
        public void ChunkyFileRefusesBadArguments()
        {
            string root = NewFolder();
            string file = Path.Combine(root, "file.bin");
            File.WriteAllBytes(file, new byte[10]);

            // A missing file, a negative index and a size of zero each give (null, -1) rather than
            // throwing.
            Assert.Equal((null, -1), ChunkyFile.ReadChunk(Path.Combine(root, "missing.bin"), 0, 4).Result);
            Assert.Equal((null, -1), ChunkyFile.ReadChunk(file, -1, 4).Result);
            Assert.Equal((null, -1), ChunkyFile.ReadChunk(file, 0, 0).Result);

            // Each refused write returns false and logs its reason, and the three messages are
            // checked below.
            string log = CaptureLog(() =>
            {
                Assert.False(ChunkyFile.WriteChunk(Path.Combine(root, "missing.bin"), new byte[1], 0).Result);
                Assert.False(ChunkyFile.WriteChunk(file, null, 0).Result);
                Assert.False(ChunkyFile.WriteChunk(file, new byte[1], -1).Result);
            });
            Assert.Contains(Messages.FileNotFound(Path.Combine(root, "missing.bin")), log);
            Assert.Contains(Messages.NullReference("data"), log);
            Assert.Contains(Messages.IndexOutOfRange("byteOffset", -1), log);
        }

        [Fact]
        public void WaitUntilTrueWaitsForTheConditionUntilTheTimeout()
        {
            // The first wait turns true about 50 ms in, far inside its 5 seconds. The second never
            // turns true and must give false after 50 ms.
            DateTime ready = DateTime.Now.AddMilliseconds(50);

            Assert.True(AsyncUtils.WaitUntilTrue(() => DateTime.Now > ready, TimeSpan.FromSeconds(5)).Result);
            Assert.False(AsyncUtils.WaitUntilTrue(() => false, TimeSpan.FromMilliseconds(50)).Result);
        }

        [Fact]
        public void ToUnitDividesBy1024ForEachStepUp()
        {
            // Default and Standard leave the value as it is, and each step up divides by 1024:
            // 1536 / 1024 = 1.5, 2621440 / 1024^2 = 2.5, 3221225472 / 1024^3 = 3. The extension is
            // tested for int, uint, long and float.
            Assert.Equal(2048f, 2048.ToUnit(ConversionExtensions.Unit.Default));
            Assert.Equal(2048f, 2048.ToUnit(ConversionExtensions.Unit.Standard));
            Assert.Equal(1.5f, 1536.ToUnit(ConversionExtensions.Unit.Kilo));
            Assert.Equal(2.5f, 2621440u.ToUnit(ConversionExtensions.Unit.Mega));
            Assert.Equal(3f, 3221225472L.ToUnit(ConversionExtensions.Unit.Giga));
            Assert.Equal(0.5f, 512f.ToUnit(ConversionExtensions.Unit.Kilo));
        }

        [Fact]
        public void LoggerAssertLogsOnlyAFalseCondition()
        {
            string log = CaptureLog(() =>
            {
                Logger.Info("info");
                Logger.Assert(true, "holds");
                // Logger's output reaches Console.Out, which CaptureLog reads. Only the false
                // condition may appear there.
                Logger.Assert(false, "broken");
            });

            Assert.Contains("info", log);
            Assert.Contains("broken", log);
            Assert.DoesNotContain("holds", log);
        }

        [Fact]
        public void AuthenticatorsDecideOnTheServersSide()
        {
            var example = new ExampleAuthenticator { Username = "user", Password = "secret" };
            Assert.True(example.OnServerAuthenticate("user", "secret").Result);
            Assert.False(example.OnServerAuthenticate("user", "wrong").Result);
            Assert.False(example.OnServerAuthenticate("other", "secret").Result);

            var token = new TokenAuthenticator { Token = "token" };
            // For TokenAuthenticator the username argument is compared with Token, and an empty
            // password still passes.
            Assert.True(token.OnServerAuthenticate("token", string.Empty).Result);
            Assert.False(token.OnServerAuthenticate("other", string.Empty).Result);

            // A default CredentialsAuthenticator accepts even a null username and password.
            Assert.True(new CredentialsAuthenticator().OnServerAuthenticate(null, null).Result);
        }
    }
}
