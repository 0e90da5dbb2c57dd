/*
 * Creates a serial from the command-line user, program ID and options unless one is given, checks
 * it, then checks again using the stored form that the first check returned.
 */
using System;
using galrania;

//'Usage: dotnet run --project example -- USER PROGID OPTIONS [SERIAL]
var oLic = new cls_mainLic();
string sUserName = args[0], sProgID = args[1], sDate = "", sSerialnoCRY = "";
int iOptionen = int.Parse(args[2]);
string sSerialno = "";
if (args.Length > 3)
    sSerialno = args[3];
else
{
    oLic.createlic(ref sUserName, ref sProgID, ref sSerialno, ref iOptionen, ref sDate);
    Console.WriteLine("Serial: " + sSerialno);
}

int iCode = oLic.checklic(ref sUserName, ref sProgID, ref sSerialno, ref sSerialnoCRY, ref iOptionen, ref sDate);
Console.WriteLine("Check: " + iCode + "  Options: " + iOptionen + "  Date: " + sDate + "  Stored: " + sSerialnoCRY);

// A separate copy keeps the serial passed in apart from the sSerialnoCRY variable that the same
// call writes back.
string sStored = sSerialnoCRY;
iCode = oLic.checklic(ref sUserName, ref sProgID, ref sStored, ref sSerialnoCRY, ref iOptionen, ref sDate);
Console.WriteLine("Stored check: " + iCode);
