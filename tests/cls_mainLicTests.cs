/*
 * Exercises cls_mainLic with xUnit facts: helpers build a serial with createlic and run checklic
 * under program ID "P", and facts assert the serial's shape, return codes, the options and date
 * handed back, and the stored form; Verlic and Delic are tested as a keyed round trip and on
 * too-short texts.
 */
using Xunit;

namespace galrania.Tests
{
    public class cls_mainLicTests
    {
        private readonly cls_mainLic oLic = new cls_mainLic();

        private string MakeSerial(string sUserName, int iOptionen, string sDate)
        {
            string sProgID = "P", sSerialno = "";
            oLic.createlic(ref sUserName, ref sProgID, ref sSerialno, ref iOptionen, ref sDate);
            return sSerialno;
        }

        /// <summary>
        /// Outputs are reset before the call so each fact reads only what checklic writes back; a
        /// result of 0 means the serial was accepted.
        /// </summary>
        private int Check(string sUserName, string sSerialno, out string sSerialnoCRY, out int iOptionen, out string sDate)
        {
            string sProgID = "P";
            sSerialnoCRY = ""; iOptionen = 0; sDate = "";
            return oLic.checklic(ref sUserName, ref sProgID, ref sSerialno, ref sSerialnoCRY, ref iOptionen, ref sDate);
        }

        [Fact]
        public void createlic_MakesThreeKeys()
        {
            // With an empty date, the date read back from the serial is today's, in yyMMdd form.
            string sSerialno = MakeSerial("Alice", 7, "");
            string[] vntString = sSerialno.Split('-');
            Assert.Equal(3, vntString.Length);
            Assert.Equal(10, vntString[0].Length);
            // Options 7 appear as the two digits "07" at the end of the middle key.
            Assert.EndsWith("07", vntString[1]);
            Check("Alice", sSerialno, out _, out _, out string sDate);
            Assert.Equal(System.DateTime.Now.ToString("yyMMdd"), sDate);
        }

        [Fact]
        public void checklic_TypedSerial_GivesOptionsDateAndStoredForm()
        {
            string sSerialno = MakeSerial("Alice", 7, "261213");
            Assert.Equal(0, Check("Alice", sSerialno, out string sSerialnoCRY, out int iOptionen, out string sDate));
            Assert.Equal(7, iOptionen);
            Assert.Equal("261213", sDate);
            Assert.Equal(sSerialno, oLic.Delic(ref sSerialnoCRY));
        }

        [Fact]
        public void checklic_StoredSerial_GivesSameOptionsAndDate()
        {
            Check("Alice", MakeSerial("Alice", 42, "261213"), out string sSerialnoCRY, out _, out _);
            Assert.Equal(0, Check("Alice", sSerialnoCRY, out string sCry2, out int iOptionen, out string sDate));
            Assert.Equal(42, iOptionen);
            Assert.Equal("261213", sDate);
            Assert.Equal(sSerialnoCRY, sCry2);
        }

        [Fact]
        public void checklic_RejectsShortForeignAndAlteredSerials()
        {
            string sSerialno = MakeSerial("Alice", 7, "");
            // A lone ten-character key with no dashes yields code 1.
            Assert.Equal(1, Check("Alice", "0123456789", out _, out _, out _));
            Assert.NotEqual(0, Check("Bob", sSerialno, out _, out _, out _));
            // Overwriting the characters at indices 19 and 20 with "08" must make the check fail.
            string sAltered = sSerialno.Substring(0, 19) + "08" + sSerialno.Substring(21);
            Assert.NotEqual(0, Check("Alice", sAltered, out _, out _, out _));
        }

        [Fact]
        public void checklic_StoredSerialOfAnotherUser_Gives110()
        {
            Check("Alice", MakeSerial("Alice", 7, ""), out string sSerialnoCRY, out _, out _);
            // A stored form made for Alice and checked for Bob yields 110, distinct from the 1
            // given for a short serial.
            Assert.Equal(110, Check("Bob", sSerialnoCRY, out _, out _, out _));
        }

        [Fact]
        public void VerlicDelic_RoundTripOnlyWithSameKey()
        {
            string sText = "Licence text", sKey = "caller key", sOther = "other key";
            // The encoded text must differ from the input and decode back only with the same key.
            string sCry = oLic.Verlic(ref sText, ref sKey);
            Assert.NotEqual(sText, sCry);
            Assert.Equal(sText, oLic.Delic(ref sCry, ref sKey));
            Assert.NotEqual(sText, oLic.Delic(ref sCry, ref sOther));
        }

        [Fact]
        public void VerlicDelic_ShortTexts_GiveErrorInLicence()
        {
            string sOne = "x", sTen = "0123456789", sKey = "caller key";
            Assert.Equal("Error in Licence", oLic.Verlic(ref sOne, ref sKey));
            Assert.Equal("Error in Licence", oLic.Delic(ref sOne, ref sKey));
            // The one-argument Delic, which turns a stored form back into the typed serial, also
            // rejects a bare ten-character text.
            Assert.Equal("Error in Licence", oLic.Delic(ref sTen));
        }
    }
}
