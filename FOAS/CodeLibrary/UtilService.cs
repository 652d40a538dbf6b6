/*
 * Static helpers that check date strings, convert between month names and two-digit month numbers,
 * and pass text to CogentCrypt's encrypt and decrypt routines. The date checks parse with the
 * en-US culture, so numeric dates are read month first, and they treat blank input as valid. The
 * month helpers are plain lookups that return fallback values on unknown input, and the text
 * methods only delegate.
 */
using System;
using System.Globalization;
using CogentCrypt;
/// Represent all utility functions

namespace FOAS.CodeLibrary
{
    public static class UtilService
    {
        /// <summary>
        /// Validate date range
        /// </summary>
        /// <param name="DateFrom">Start date</param>
        /// <param name="DateTo">End date</param>
        /// <param name="Date_Separator">Date separator</param>
        /// <param name="DateFormat">Date format</param>
        /// <returns>True / False</returns>
        public static bool IsValidDateRange(String DateFrom, String DateTo,
            char Date_Separator, byte DateFormat)
        {
            // A blank start and a blank end together count as a valid range, so an unfilled pair
            // of search dates passes. A null argument throws NullReferenceException from Trim
            // instead of being treated as blank.
            if (DateFrom.Trim() == "" && DateTo.Trim() == "")
                return true;

            // Both bounds are parsed only when both are filled. If exactly one bound is blank, the
            // method skips this block and returns false at the end.
            if (DateFrom.Trim() != "" && DateTo.Trim() != "")
            {
                try
                {
                    // The en-US culture is used whatever the server's culture is, so numeric input
                    // is read month first.
                    IFormatProvider culture = new CultureInfo("en-US", true);
                    DateTime FromDate = DateTime.Parse(DateFrom, culture);
                    DateTime ToDate = DateTime.Parse(DateTo, culture);
                    // Compare returns zero for equal values, so a range whose start equals its end
                    // is valid.
                    return (DateTime.Compare(FromDate, ToDate) <= 0);

                }
                catch
                {
                    // If either bound fails to parse, the range is reported invalid instead of
                    // throwing.
                    return false;
                }
            }

            return false;

        }

        public static bool isvalid_date(String str_Passed)
        {
            // Blank or whitespace-only text counts as a valid date, the same way IsValidDateRange
            // treats empty fields.
            if (str_Passed.Trim() == "")
                return true;

            if (str_Passed.Trim() != "")
            {
                try
                {
                    IFormatProvider culture = new CultureInfo("en-US", true);
                    // The parsed value is discarded; only whether parsing succeeds matters.
                    DateTime dt = DateTime.Parse(str_Passed, culture);

                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return false;


        }


        public static String GetMonthNumber(String MonthName)
        {
            String mn = "01";
            // Only the first three letters, lower-cased, are compared, so any spelling that starts
            // with a month's prefix matches. For example, "SEPTEMBER" gives "sep" and returns
            // "09". A name shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException.
            switch (MonthName.ToLower().Substring(0, 3))
            {
                case "jan":
                    mn = "01";
                    break;
                case "feb":
                    mn = "02";
                    break;
                case "mar":
                    mn = "03";
                    break;
                case "apr":
                    mn = "04";
                    break;
                case "may":
                    mn = "05";
                    break;
                case "jun":
                    mn = "06";
                    break;
                case "jul":
                    mn = "07";
                    break;
                case "aug":
                    mn = "08";
                    break;
                case "sep":
                    mn = "09";
                    break;
                case "oct":
                    mn = "10";
                    break;
                case "nov":
                    mn = "11";
                    break;
                case "dec":
                    mn = "12";
                    break;
                // Any other prefix falls back to "01", so an unrecognised name looks the same as
                // January.
                default:
                    mn = "01";
                    break;
            };
            return mn;
        }

        public static String GetMonthName(int MonthNumber)
        {
            String MonthName = "";
            // Numbers outside 1 to 12 return an empty string.
            switch (MonthNumber)
            {
                case 1: MonthName = "January"; break;
                case 2: MonthName = "Feburary"; break;
                case 3: MonthName = "March"; break;
                case 4: MonthName = "April"; break;
                case 5: MonthName = "May"; break;
                case 6: MonthName = "June"; break;
                case 7: MonthName = "July"; break;
                case 8: MonthName = "August"; break;
                case 9: MonthName = "September"; break;
                case 10: MonthName = "October"; break;
                case 11: MonthName = "November"; break;
                case 12: MonthName = "December"; break;
                default:
                    MonthName = "";
                    break;
            }
            return MonthName;
        }


        /// <summary>
        /// Encrypt plain text
        /// </summary>
        /// <param name="strText">Plain text</param>
        /// <returns>Encrypted text</returns>
        public static String EncryptText(String strText)
        {
            return CogentCrypt.CogentCrypt.EncryptText(strText);
        }

        /// <summary>
        /// Decrypt encrypted text
        /// </summary>
        /// <param name="strText">Encrypted text</param>
        /// <returns>Plain text</returns>
        public static String DecryptText(String strText)
        {
            return CogentCrypt.CogentCrypt.DecryptText(strText);
        }


    }
}
