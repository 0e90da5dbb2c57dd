/*
 * Builds and checks three-part, dash-joined licence serials and wraps the Triple-DES helpers for
 * them. createlic makes Key1 from the program ID's first character plus the user name, and Key2
 * from that character and a date plus a two-digit multiplier and two-digit options. Key3 holds the
 * date and the options, each multiplied by that multiplier. fkt_CheckLicence takes this layout
 * apart and returns 0 or a numeric error code. checklic first tries the serial as given, then the
 * serial decrypted with gl_cryKey, and hands back the encrypted form. Both sides compare prefixes
 * of ReturnKey's output.
 */
using System;
using Microsoft.VisualBasic;
namespace galrania
{
    using cls_Extenders;
    using Microsoft.VisualBasic.CompilerServices;

    public partial class cls_mainLic
    {


        //'Inital Value for Serials
        private string dy_sPlaceholder = "-@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@";
        /// <summary>
        /// Default key for the one-argument Delic and for checklic's encryption and decryption.
        /// </summary>
        private string gl_cryKey = "<licence-crypto-key>";
        private string dl_cryText;



        /// <summary>
        /// Decrypts with a caller-supplied key. A decryption failure returns "" rather than an
        /// error text; a null serial ends in "Error in Routine".
        /// </summary>
        public string Delic(ref string sSerialnoCRY, ref string sKey)
        {
            string functionReturnValue = null;
            try
            {
                if ((sSerialnoCRY.Length > 1))
                {
                    bool bStatus = false;
                    functionReturnValue = modString.DecryptTripleDES(sSerialnoCRY, sKey, ref bStatus);
                }
                else
                {
                    functionReturnValue = "Error in Licence";
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = "Error in Routine";
            }

            return functionReturnValue;
        }

        public string Delic(ref string sSerialnoCRY)
        {
            string functionReturnValue = null;
            try
            {
                // This overload requires more than 10 characters, against more than 1 in the keyed
                // overloads.
                if ((sSerialnoCRY.Length > 10))
                {
                    bool bStatus = false;
                    functionReturnValue = modString.DecryptTripleDES(sSerialnoCRY, gl_cryKey, ref bStatus);
                }
                else
                {
                    functionReturnValue = "Error in Licence";
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = "Error in Routine";
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Encrypts the serial with the caller's key, returning Base64 or "" on failure.
        /// </summary>
        public string Verlic(ref string sSerialnoCRY, ref string sKey)
        {
            string functionReturnValue = null;
            try
            {
                if ((sSerialnoCRY.Length > 1))
                {
                    bool bStatus = false;
                    functionReturnValue = modString.EncryptTripleDES(sSerialnoCRY, sKey, ref bStatus);
                }
                else
                {
                    functionReturnValue = "Error in Licence";
                }
            }
            catch (Exception ex)
            {
                functionReturnValue = "Error in Routine";
            }

            return functionReturnValue;
        }
        public int checklic(ref string sUserName, ref string sProgID, ref string sSerialno, ref string sSerialnoCRY, ref int iOptionen, ref string sDate)
        {
            var returnValue = 0;
            bool bStatus = false;



            // Computed before the checks, so the encrypted form is ready if the plain serial
            // validates.
            string sCry = modString.EncryptTripleDES(sSerialno, gl_cryKey, ref bStatus);  //Save Licence Data with this Key to the registry in the Caller

            string serial = sSerialno;
            try
            {
                if ((sSerialno.Length <= 10))
                {
                    // This early return skips the assignment to sSerialnoCRY at the end, so it
                    // keeps its incoming value.
                    return 1;
                }
                returnValue = fkt_CheckLicence(ref sUserName, ref sProgID, ref serial, ref iOptionen, ref sDate);
                // A nonzero result means the input may already be encrypted. It is decrypted with
                // gl_cryKey and checked again, and the input itself becomes the encrypted form to
                // return.
                if ((returnValue != 0))
                {
                    bStatus = false;
                    serial = modString.DecryptTripleDES(sSerialno, gl_cryKey, ref bStatus);
                    returnValue = fkt_CheckLicence(ref sUserName, ref sProgID, ref serial, ref iOptionen, ref sDate);
                    sCry = sSerialno;
                }
            }
            catch (Exception ex1)
            {
                returnValue = 150;
            }
            sSerialnoCRY = sCry;
            return returnValue;
        }
        /// <summary>
        /// Return codes: 0 valid, 1 parts too short, 110 user key mismatch, 120 date mismatch, 130
        /// options mismatch, 170 misplaced dashes, 150 any exception, such as a serial too short
        /// for Substring or with fewer than three parts.
        /// </summary>
        private int fkt_CheckLicence(ref string sUserName, ref string sProgID, ref string sSerialno, ref int iOptionen, ref string sDate)
        {
            string[] vntString;
            string Key1;
            string Key2;
            string Key3;
            decimal dKey3;
            string TK;
            var TR = 0;
            try
            {
                //'preset date
                if (sDate == null)
                    sDate = Strings.Format(DateAndTime.Now.Date, "yyMMdd");
                if ((sDate.Length != 6))
                    sDate = Strings.Format(DateAndTime.Now.Date, "yyMMdd");

                TK = sSerialno.Substring(10, 1);
                TK = sSerialno.Substring(21, 1);
                // Key1 is 10 characters, so dashes belong at indexes 10 and 21. With the
                // non-short-circuit &, 170 is returned only when neither position holds a dash.
                if (sSerialno.Substring(10, 1) != "-" & sSerialno.Substring(21, 1) != "-")
                    return 170;

                vntString = Strings.Split(sSerialno, "-");
                Key1 = vntString[0];
                Key2 = vntString[1];
                Key3 = vntString[2];

                if ((Key1.Length < 10 & Key2.Length <= 10 & Key3.Length <= 10))
                    return 1;

                //Key1
                string sKey1 = ReturnKey(sProgID.Substring(0, 1) + sUserName.ToUpper()).Substring(0, 10);
                if (Key1 != sKey1)
                    return 110; //Serial Error

                //'Key2 TrialVersion
                var sOptKey = Key2.Substring(Key2.Length - 4, 2);
                double d1 = Conversion.Val(sOptKey);
                int dOptKey = (int)Math.Round(d1);
                double index1 = Math.Round(Conversion.Val(Key2.Substring((Key2.Length - 2), 2)));
                int iOpKey2 = (int)Math.Round(index1);
                string sDateKey = Key3.Substring(0, Key3.Length - 4);
                // Overwrites sDate with the date recovered from Key3, so the preset value above
                // survives only when an earlier check returns.
                sDate = Conversions.ToString(Conversion.Val(sDateKey) / dOptKey);

                //'Key3 Optionen
                iOptionen = -1;
                var sL = Key3.Substring(Key3.Length - 4, 4);
                // Example: a final "0081" with multiplier 27 gives 3, which must equal the options
                // from Key2. A non-whole quotient never matches.
                dKey3 = new decimal(Conversions.ToInteger(sL) / (double)dOptKey);
                // Set before the comparison, so the caller receives the options even when 130 is
                // returned.
                iOptionen = iOpKey2;
                if (iOpKey2 != dKey3)
                    return 130; //Serial Error Vers

                string sDateCheck = Key2.Substring(0, Key2.Length - 4);
                // Rebuilds Key2's six-character prefix from the recovered date and compares it
                // with the serial's.
                sKey1 = ReturnKey(sProgID.Substring(0, 1) + sDate).Substring(0, 6);
                if (sDateCheck != sKey1)
                    return 120;//'Serial Error Datum
            }
            catch (System.Exception ExceptionObject)
            {
                TR = 150;
            }
            return TR;
        }
        public int createlic(ref string sUserName, ref string sProgID, ref string sSerialno, ref int iOptionen, ref string sDate)
        {
            if ((sDate.Length != 6))
                sDate = Strings.Format(System.DateTime.Now, "yyMMdd");
            string Key1, Key2, Key3;
            int r;
            string sR;

            r = DateAndTime.Now.Second;
            {
                // Raising seconds 0–9 to 27 keeps the multiplier at two digits, 10–59, so Key2
                // stays 10 characters long.
                if (r < 10)
                    r = 27;
            }

            sR = r.ToString();

            Key1 = ReturnKey(sProgID.Substring(0, 1) + sUserName.ToUpper()).Substring(0, 10);
            Key2 = ReturnKey(sProgID.Substring(0, 1) + sDate).Substring(0, 6);
            // iOptionen must be 0–99 to stay two digits; a third digit would shift the dash that
            // the checker expects at index 21.
            string iOptionenS = Strings.Format(iOptionen, "00");

            Key2 = Key2 + sR + iOptionenS;

            string a1 = Conversions.ToString(Conversions.ToDouble(sDate) * r);
            int a2 = iOptionen * r;
            // With options at most 99 and a multiplier at most 59, the product is at most 5841,
            // which fits the four digits the checker reads from Key3's end.
            string a3 = Strings.Format(a2, "0000");
            Key3 = a1 + a3;

            string tempScope = Key1 + ("-") + Key2 + ("-") + Key3;
            sSerialno = tempScope;
            // Always returns 0; the serial is returned through sSerialno.
            return 0;
        }
    }
}
