/*
 * Turns user-entered date strings into display strings by trying fixed lists of custom patterns
 * with DateTime.ParseExact under the invariant culture. ConvertDtFormat picks one of two static
 * lists, day-first or month-first, from the session's DTFormat value, while ShowDateTime and both
 * ShowDateOnly overloads each build their own list. Each method returns an empty string for blank
 * input and a marker string, rather than an exception, when no pattern matches.
 */
using System;

namespace FOAS.CodeLibrary
{
	public static class DateFunctions
	{
		/// <summary>
		/// Returns a text like "Mar 13, 2021 02:05 PM", or FOASCommon.DATE_INVALID_STRING when
		/// parsing fails. The session must hold a DTFormat entry and date_string must not be null,
		/// because both are read before the try.
		/// </summary>
		public static string ConvertDtFormat(string date_string)
		{
			System.DateTime date_in_invariant_format = new System.DateTime();
			string session_dt_format = System.Web.HttpContext.Current.Session["DTFormat"].ToString();

			date_string = date_string.Trim();		// Cleanup				
			// Blank or all-space input yields an empty string, not the invalid marker.
			if (date_string.Length == 0) return "";

			// Cleanup and parse using appropriate format			
			try
			{
				// Clean up multiple spaces into one
				while (date_string.Contains("  ")) date_string = date_string.Replace("  ", " ");
				// Collapsing the spaces matters because every pattern has a single space between
				// date and time, so "13/3/2021  2:05 PM" would not match without it. The session
				// format then decides the reading: "3/4/2021" is 3 April under dmy and March 4
				// under mdy.
				if (session_dt_format.Trim().Contains("dd/MM/yyyy")) // dmy
					// convert date from user's format to invariant format
					date_in_invariant_format = System.DateTime.ParseExact(
						date_string,
						format_dmy,
						System.Globalization.CultureInfo.InvariantCulture,
						System.Globalization.DateTimeStyles.AllowLeadingWhite |
							System.Globalization.DateTimeStyles.AllowTrailingWhite);
				else if (session_dt_format.Trim().Contains("MM/dd/yyyy")) // mdy
					// convert date from user's format to invariant format
					date_in_invariant_format = System.DateTime.ParseExact(
						date_string,
						format_mdy,
						System.Globalization.CultureInfo.InvariantCulture,
						System.Globalization.DateTimeStyles.AllowLeadingWhite |
							System.Globalization.DateTimeStyles.AllowTrailingWhite);

				// Trace: in a dmy session, "13/3/2021 2:05 PM" is read by the d/M/yyyy h:mm tt
				// pattern and gives "Mar 13, 2021 02:05 PM". A date-only input shows 12:00 AM. The
				// month name and AM/PM text follow the current culture, since no provider is
				// passed.
				return date_in_invariant_format.ToString("MMM dd, yyyy hh:mm tt");
			}
			catch
			{
				// Reached when the input matches no pattern in the chosen list.
				return FOASCommon.DATE_INVALID_STRING;
			}
		}

		// If the date is not found then we return blank.
		public static string ShowDateTime(string date_string)
		{
			// Day-first patterns only. In these patterns '/' is the date separator placeholder,
			// which the invariant culture resolves to a literal slash.
			string[] format = {"dd/MM/yyyy", "d/MM/yyyy", "dd/M/yyyy", "d/M/yyyy",
								"dd/MM/yyyy HH:mm:ss", "d/MM/yyyy HH:mm:ss", "d/M/yyyy HH:mm:ss", "dd/M/yyyy HH:mm:ss",
								"dd/MM/yy HH:mm:ss", "d/MM/yy HH:mm:ss", "d/M/yy HH:mm:ss", "dd/M/yy HH:mm:ss,dd/MM/yyyy HH:mm",
								"d/MM/yyyy HH:mm", "d/M/yyyy HH:mm", "dd/M/yyyy HH:mm", "dd/MM/yy HH:mm", "d/MM/yy HH:mm",
								"d/M/yy HH:mm", "dd/M/yy HH:mm",
								//Microsoft likes date seperators in '-'
								"dd-MM-yyyy HH:mm:ss", "d-MM-yyyy HH:mm:ss", "d-M-yyyy HH:mm:ss", "dd-M-yyyy HH:mm:ss",
								"dd-MM-yy HH:mm:ss", "d-MM-yy HH:mm:ss", "d-M-yy HH:mm:ss", "dd-M-yy HH:mm:ss,dd-MM-yyyy HH:mm",
								"d-MM-yyyy HH:mm", "d-M-yyyy HH:mm", "dd-M-yyyy HH:mm", "dd-MM-yy HH:mm", "d-MM-yy HH:mm",
								"d-M-yy HH:mm", "dd-M-yy HH:mm",
                                             "yyyy-MM-dd hh:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd hh:mm:ss", "yyyy/MM/dd HH:mm:ss"};	// Spec dd/mm/yyyy

			System.DateTime date_in_invariant_format;
			string display_date;

			date_string = date_string.Trim();
			if (date_string.Length == 0) return "";

			// Normalise date separators to '/'
			date_string = date_string.Replace("-", "/");
			// Dots and dashes both become slashes, so "5.3.2021 14:05" becomes "5/3/2021 14:05"
			// and is read by d/M/yyyy HH:mm as 5 March.
			date_string = date_string.Replace(".", "/");

			try
			{
				// ParseExact tries the patterns in array order and takes the first that matches.
				// If none matches it throws a FormatException, which the catch below handles.
				date_in_invariant_format = System.DateTime.ParseExact(
					date_string,
					format,
					System.Globalization.DateTimeFormatInfo.InvariantInfo,
					System.Globalization.DateTimeStyles.AllowLeadingWhite |
					System.Globalization.DateTimeStyles.AllowTrailingWhite);

				// Continuing the example gives "05/Mar/2021 14:05:00", and a date-only input shows
				// 00:00:00. With no provider given, the slashes and month name come from the
				// current culture.
				display_date = date_in_invariant_format.ToString("dd/MMM/yyyy HH:mm:ss");
			}
			catch
			{
				// Indicate that there was an error
				display_date = "<!error>";
			}

			return display_date;

		}

		/// <summary>
		/// This is to show date according to date_format, No time is displayed in the given string.
		/// </summary>
		/// <param name="date_string">string variable with the date</param>
		/// <param name="date_format"> the date format in which the date sent as paramter as string needs to be shown</param>
		/// <returns></returns>
		public static string ShowDateOnly(string date_string, string date_format)
		{
			// The month-first patterns come first and ParseExact keeps the first match, so
			// "05/03/2021" is May 3. "13/03/2021" fails every month-first pattern (there is no
			// month 13) and is read by dd/MM/yyyy as 13 March.
			string[] format = {"MM/d/yy", "MM/d/yyyy", "M/dd/yy","M/dd/yyyy",	 //<main format group>
								"M/d/yy", "M/d/yyyy", "MM/dd/yy", "MM/dd/yyyy",
								"dd/MM/yyyy", "dd/MM/yy", "d/MM/yyyy",  "d/MM/yy",	  // Spec dd/mm/yyyy
								"d/M/yyyy", "d/M/yy","d/M/yy", "dd/M/yy", "dd/M/yyyy",
								"dd/MM/yyyy HH:mm:ss", "d/MM/yyyy HH:mm:ss", "d/M/yyyy HH:mm:ss", "dd/M/yyyy HH:mm:ss",	 //<Date and time group>
								"dd/MM/yy HH:mm:ss", "d/MM/yy HH:mm:ss", "d/M/yy HH:mm:ss", "dd/M/yy HH:mm:ss,dd/MM/yyyy HH:mm",
								"d/MM/yyyy HH:mm", "d/M/yyyy HH:mm", "dd/M/yyyy HH:mm", "dd/MM/yy HH:mm", "d/MM/yy HH:mm",
								"d/M/yy HH:mm", "dd/M/yy HH:mm",
								//Microsoft likes date seperators in '-'
								"dd-MM-yyyy HH:mm:ss", "d-MM-yyyy HH:mm:ss", "d-M-yyyy HH:mm:ss", "dd-M-yyyy HH:mm:ss", //<Date and time group>
								"dd-MM-yy HH:mm:ss", "d-MM-yy HH:mm:ss", "d-M-yy HH:mm:ss", "dd-M-yy HH:mm:ss,dd-MM-yyyy HH:mm",
								"d-MM-yyyy HH:mm", "d-M-yyyy HH:mm", "dd-M-yyyy HH:mm", "dd-MM-yy HH:mm", "d-MM-yy HH:mm",
								"d-M-yy HH:mm", "dd-M-yy HH:mm", 
                                             "yyyy-MM-dd hh:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd hh:mm:ss", "yyyy/MM/dd HH:mm:ss"};	

			System.DateTime date_in_invariant_format;
			string display_date;

			date_string = date_string.Trim();
			if (date_string.Length == 0) return "";

			// Unlike ShowDateTime, separators are not normalised here. A dash-separated input can
			// only match the dash patterns, and all of those require a time.
			try
			{
				date_in_invariant_format = System.DateTime.ParseExact(
					date_string,
					format,
					System.Globalization.DateTimeFormatInfo.InvariantInfo,
					System.Globalization.DateTimeStyles.AllowLeadingWhite |
					System.Globalization.DateTimeStyles.AllowTrailingWhite);

				// date_format goes straight to ToString, so any standard or custom format string
				// works. A format that ToString rejects throws a FormatException, which the catch
				// turns into "<!error>".
				display_date = date_in_invariant_format.ToString(date_format);
			}
			catch
			{
				// Indicate that there was an error
				display_date = "<!error>";
			}

			return display_date;
		}

		/// <summary>
		/// This is to show date according to dd/MM/yyyy, No time is displayed in the given string.
		/// </summary>
		/// <param name="date_string">string variable with the date</param>
		
		/// <returns>the date string converted to the dd/mm/yyyy format</returns>
		public static string ShowDateOnly(string date_string)
		{
			// Same pattern list and order as the two-argument overload, so ambiguous dates are
			// read month-first here too.
			string[] format = {"MM/d/yy", "MM/d/yyyy", "M/dd/yy","M/dd/yyyy",		//<main format group>
								"M/d/yy", "M/d/yyyy", "MM/dd/yy", "MM/dd/yyyy",
								"dd/MM/yyyy", "dd/MM/yy", "d/MM/yyyy",  "d/MM/yy",	  // Spec dd/mm/yyyy
								"d/M/yyyy", "d/M/yy","d/M/yy", "dd/M/yy", "dd/M/yyyy",
								"dd/MM/yyyy HH:mm:ss", "d/MM/yyyy HH:mm:ss", "d/M/yyyy HH:mm:ss", "dd/M/yyyy HH:mm:ss",	 //<Date and time group>
								"dd/MM/yy HH:mm:ss", "d/MM/yy HH:mm:ss", "d/M/yy HH:mm:ss", "dd/M/yy HH:mm:ss,dd/MM/yyyy HH:mm",
								"d/MM/yyyy HH:mm", "d/M/yyyy HH:mm", "dd/M/yyyy HH:mm", "dd/MM/yy HH:mm", "d/MM/yy HH:mm",
								"d/M/yy HH:mm", "dd/M/yy HH:mm",
								//Microsoft likes date seperators in '-'
								"dd-MM-yyyy HH:mm:ss", "d-MM-yyyy HH:mm:ss", "d-M-yyyy HH:mm:ss", "dd-M-yyyy HH:mm:ss", //<Date and time group>
								"dd-MM-yy HH:mm:ss", "d-MM-yy HH:mm:ss", "d-M-yy HH:mm:ss", "dd-M-yy HH:mm:ss,dd-MM-yyyy HH:mm",
								"d-MM-yyyy HH:mm", "d-M-yyyy HH:mm", "dd-M-yyyy HH:mm", "dd-MM-yy HH:mm", "d-MM-yy HH:mm",
								"d-M-yy HH:mm", "dd-M-yy HH:mm", 
                                              "yyyy-MM-dd hh:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy/MM/dd hh:mm:ss", "yyyy/MM/dd HH:mm:ss"};	

			// Output is day-first, e.g. May 3 2021 becomes "03/05/2021", with the separator taken
			// from the current culture.
			string date_format = "dd/MM/yyyy";
			System.DateTime date_in_invariant_format;
			string display_date;

			date_string = date_string.Trim();
			if (date_string.Length == 0) return "";

			try
			{
				date_in_invariant_format = System.DateTime.ParseExact(
					date_string,
					format,
					System.Globalization.DateTimeFormatInfo.InvariantInfo,
					System.Globalization.DateTimeStyles.AllowLeadingWhite |
					System.Globalization.DateTimeStyles.AllowTrailingWhite);

				display_date = date_in_invariant_format.ToString(date_format);
			}
			catch
			{
				// Indicate that there was an error
				display_date = "<!error>";
			}

			return display_date;
		}

		/// <summary>
		/// Day-first patterns for ConvertDtFormat. They cover a date only and then times written as
		/// HH:mm, hh:mm tt, h:mm tt, h:m tt, H:m and H:mm, with one- or two-digit day and month and
		/// y, yy or yyyy years.
		/// </summary>
		static string[] format_dmy = {"d/M/y", "d/M/yy", "d/M/yyyy", "d/MM/y", "d/MM/yy", "d/MM/yyyy",
										"dd/M/y", "dd/M/yy", "dd/M/yyyy", "dd/MM/y", "dd/MM/yy", "dd/MM/yyyy",
								 // date time group
										"d/M/y HH:mm", "d/M/yy HH:mm", "d/M/yyyy HH:mm", "d/MM/y HH:mm", "d/MM/yy HH:mm", 
										"d/MM/yyyy HH:mm", "dd/M/y HH:mm", "dd/M/yy HH:mm", "dd/M/yyyy HH:mm", "dd/MM/y HH:mm",
										"dd/MM/yy HH:mm", "dd/MM/yyyy HH:mm", "d/M/y hh:mm tt", "d/M/yy hh:mm tt", "d/M/yyyy hh:mm tt", 
										"d/MM/y hh:mm tt", "d/MM/yy hh:mm tt", "d/MM/yyyy hh:mm tt", "dd/M/y hh:mm tt", "dd/M/yy hh:mm tt", 
										"dd/M/yyyy hh:mm tt", "dd/MM/y hh:mm tt", "dd/MM/yy hh:mm tt", "dd/MM/yyyy hh:mm tt", "d/M/y h:mm tt", 
										"d/M/yy h:mm tt", "d/M/yyyy h:mm tt", "d/MM/y h:mm tt", "d/MM/yy h:mm tt", "d/MM/yyyy h:mm tt", 
										"dd/M/y h:mm tt", "dd/M/yy h:mm tt", "dd/M/yyyy h:mm tt", "dd/MM/y h:mm tt", "dd/MM/yy h:mm tt", 
										"dd/MM/yyyy h:mm tt", "d/M/y h:m tt", "d/M/yy h:m tt", "d/M/yyyy h:m tt", "d/MM/y h:m tt",
										"d/MM/yy h:m tt", "d/MM/yyyy h:m tt", "dd/M/y h:m tt", "dd/M/yy h:m tt", "dd/M/yyyy h:m tt", 
										"dd/MM/y h:m tt", "dd/MM/yy h:m tt", "dd/MM/yyyy h:m tt", "d/M/y H:m", "d/M/yy H:m", 
										"d/M/yyyy H:m", "d/MM/y H:m", "d/MM/yy H:m", "d/MM/yyyy H:m", "dd/M/y H:m", "dd/M/yy H:m",
										"dd/M/yyyy H:m", "dd/MM/y H:m", "dd/MM/yy H:m", "dd/MM/yyyy H:m", "d/M/y H:mm",
										"d/M/yy H:mm", "d/M/yyyy H:mm", "d/MM/y H:mm", "d/MM/yy H:mm", "d/MM/yyyy H:mm", "dd/M/y H:mm",
										"dd/M/yy H:mm", "dd/M/yyyy H:mm", "dd/MM/y H:mm", "dd/MM/yy H:mm", "dd/MM/yyyy H:mm"};

		/// <summary>
		/// Month-first counterpart of format_dmy with the same time variants, used when the session
		/// format contains MM/dd/yyyy.
		/// </summary>
		static string[] format_mdy = {"M/d/y", "M/d/yy", "M/d/yyyy", "M/dd/y", "M/dd/yy", "M/dd/yyyy",				//<main format group>
										"MM/d/y", "MM/d/yy", "MM/d/yyyy", "MM/dd/y", "MM/dd/yy", "MM/dd/yyyy",
										 // date time group
										"M/d/y HH:mm", "M/d/yy HH:mm", "M/d/yyyy HH:mm", "M/dd/y HH:mm", "M/dd/yy HH:mm",
										"M/dd/yyyy HH:mm", "MM/d/y HH:mm", "MM/d/yy HH:mm", "MM/d/yyyy HH:mm", "MM/dd/y HH:mm",
										"MM/dd/yy HH:mm", "MM/dd/yyyy HH:mm", "M/d/y hh:mm tt", "M/d/yy hh:mm tt", "M/d/yyyy hh:mm tt",
										"M/dd/y hh:mm tt", "M/dd/yy hh:mm tt", "M/dd/yyyy hh:mm tt", "MM/d/y hh:mm tt", "MM/d/yy hh:mm tt",
										"MM/d/yyyy hh:mm tt", "MM/dd/y hh:mm tt", "MM/dd/yy hh:mm tt", "MM/dd/yyyy hh:mm tt", "M/d/y h:mm tt",
										"M/d/yy h:mm tt", "M/d/yyyy h:mm tt", "M/dd/y h:mm tt", "M/dd/yy h:mm tt", "M/dd/yyyy h:mm tt",
										"MM/d/y h:mm tt", "MM/d/yy h:mm tt", "MM/d/yyyy h:mm tt", "MM/dd/y h:mm tt", "MM/dd/yy h:mm tt",
										"MM/dd/yyyy h:mm tt", "M/d/y h:m tt", "M/d/yy h:m tt", "M/d/yyyy h:m tt", "M/dd/y h:m tt",
										"M/dd/yy h:m tt", "M/dd/yyyy h:m tt", "MM/d/y h:m tt", "MM/d/yy h:m tt", "MM/d/yyyy h:m tt", 
										"MM/dd/y h:m tt", "MM/dd/yy h:m tt", "MM/dd/yyyy h:m tt", "M/d/y H:m", "M/d/yy H:m", 
										"M/d/yyyy H:m", "M/dd/y H:m", "M/dd/yy H:m", "M/dd/yyyy H:m", "MM/d/y H:m ", "MM/d/yy H:m",
										"MM/d/yyyy H:m", "MM/dd/y H:m", "MM/dd/yy H:m", "MM/dd/yyyy H:m", "M/d/y H:mm",
										"M/d/yy H:mm", "M/d/yyyy H:mm", "M/dd/y H:mm", "M/dd/yy H:mm", "M/dd/yyyy H:mm", "MM/d/y H:mm",
										"MM/d/yy H:mm", "MM/d/yyyy H:mm", "MM/dd/y H:mm", "MM/dd/yy H:mm", "MM/dd/yyyy H:mm"};

	}
}
