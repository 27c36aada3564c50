using System.IO;
using System.Text;
using Common.Crypto;
using Common.Util;
using Common.Windows;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void Hash_OverFile_GivesUpperCaseHexDigestOfContents()
        {
            string arquivo = Path.GetTempFileName();
            try
            {
                File.WriteAllText(arquivo, "abc", Encoding.ASCII);
                Assert.Equal("900150983CD24FB0D6963F7D28E17F72", new Hash(Hash.ServiceProviderEnum.MD5CryptoServiceProvider).GetHashOverFile(arquivo));
                Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", new Hash().GetHashOverFile(arquivo));
            }
            finally
            {
                File.Delete(arquivo);
            }
        }

        [Theory]
        [InlineData("1.2.10", "1.3", 12, 13)]
        [InlineData("2.0.1", "2.0.1", 201, 201)]
        [InlineData("", "1.0", 0, 0)]
        public void VersionSameFormat_CutsBothToTheShorterDigitCount(string v1, string v2, long esperado1, long esperado2)
        {
            Common.Util.Util.VersionSameFormat(v1, v2, out long n1, out long n2);
            Assert.Equal(esperado1, n1);
            Assert.Equal(esperado2, n2);
        }

        [Fact]
        public void GenerateUID_IsStableAndDecodesToTheHashOfNameAndHardware()
        {
            string uid = HardwareInfo.GenerateUID("GartaFen");

            Assert.Equal(uid, HardwareInfo.GenerateUID("GartaFen"));
            Assert.True(HardwareInfo.ValidateUIDFormat(uid));
            // Off Windows the WMI values are empty, so only the name is hashed.
            if (!System.OperatingSystem.IsWindows())
                Assert.Equal(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes("GartaFen")), HardwareInfo.GetUIDInBytes(uid));
        }

        [Fact]
        public void VerifyFile_RefusesAnUnsignedFileAndDeletesIt()
        {
            string arquivo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dll");
            File.Copy(typeof(Util).Assembly.Location, arquivo);
            try
            {
                Assert.ThrowsAny<System.Exception>(() => AuthenticodeSignature.VerifyFile(arquivo));
                Assert.False(File.Exists(arquivo));
            }
            finally
            {
                File.Delete(arquivo);
            }
        }
    }
}
