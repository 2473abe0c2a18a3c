/*
 * Reads a calendar's events from the Google Calendar REST API and turns each one into an
 * Appointment in a new Schedule. The two-argument Import works through result pages in a loop. For
 * each page it sends an authenticated GET, parses the JSON body, converts every entry under
 * "items" and follows "nextPageToken" until a page has none. For each event it copies the summary,
 * description, start and end. When the event lists an RRULE line, it passes that line to
 * RecurrenceRuleParser and maps the returned dictionary onto a Recurrence, using TryParseOrdinal
 * to split numbered BYDAY values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MindFusion.Json;

namespace MindFusion.Scheduling.Import;

/// <summary>
/// Imports appointments from a Google calendar.
/// </summary>
public class GoogleCalendarImporter
{
    /// <summary>
    /// Imports appointments from the primary calendar.
    /// </summary>
    /// <param name="accessToken">An existing OAuth access token.</param>
    public async Task<Schedule> Import(string accessToken)
    {
        // The API accepts "primary" as the id of the calendar that belongs to the token's account,
        // so this overload is the two-argument call with that id.
        return await Import(accessToken, "primary");
    }

    /// <summary>
    /// Imports appointments from the specified calendar.
    /// </summary>
    /// <param name="accessToken">An existing OAuth access token.</param>
    /// <param name="calendarId">The ID of the calendar to get appointments from.</param>
    public async Task<Schedule> Import(string accessToken, string calendarId)
    {
        // One schedule collects the appointments of all pages, so it holds every event only after
        // the last page has been read.
        Schedule schedule = new Schedule();

        // A calendar with more events than one response holds is read page by page; each page
        // names the next one.
        string pageToken = null;
        do
        {
            // The calendar id and page token are escaped because both go inside the URL; the first
            // request has no query string and later ones carry only the token.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(
                $"https://www.googleapis.com/calendar/v3/calendars/{Uri.EscapeDataString(calendarId)}/events" +
                (pageToken == null ? "" : "?pageToken=" + Uri.EscapeDataString(pageToken)));
            webRequest.Method = "GET";
            // The token is sent in an Authorization header with the OAuth scheme; an HTTP error
            // status, such as a rejected token, makes GetResponseAsync throw a WebException
            // instead of returning a page.
            webRequest.Headers.Add($"Authorization: OAuth {accessToken}");
            webRequest.ContentType = "application/json";
            webRequest.Accept = "application/json";

            WebResponse webResponse = await webRequest.GetResponseAsync();
            using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
            {
                string json = await reader.ReadToEndAsync();

                // The parsers and JSON context are created anew for each page, so nothing from one
                // page's parse carries into the next.
                RecurrenceRuleParser ruleParser = new RecurrenceRuleParser();
                Parser jsonParser = new Parser();
                JsonContext context = new JsonContext();

                // The root is cast to a dictionary and "items" is read with the indexer, so a body
                // without that key throws KeyNotFoundException rather than yielding an empty page.
                var root = (Dictionary<string, JsonValue>)jsonParser.ReadJsonObject(json, context);

                foreach (var eventsItem in root["items"].ToArrayList())
                {
                    var @event = (JsonObject)eventsItem;

                    // Set only when the start is given as a plain date; the form of the end does
                    // not affect it.
                    bool isAllDay = false;

                    // Subject
                    string summary = "";
                    // A missing summary or description leaves an empty string on the appointment,
                    // not null.
                    if (@event.ContainsKey("summary")) summary = (string)@event["summary"];

                    // Description
                    string description = "";
                    if (@event.ContainsKey("description")) description = (string)@event["description"];

                    // StartDate
                    DateTime startDate = DateTime.Now;
                    // Without a start entry, or with one that holds neither dateTime nor date, the
                    // start stays at the local time at which this event was read.
                    if (@event.ContainsKey("start"))
                    {
                        var start = (JsonObject)@event["start"];
                        if (start.ContainsKey("dateTime"))
                        {
                            // DateTime.Parse with the invariant culture reads the RFC 3339 text,
                            // and a value with a UTC offset comes back converted to local time.
                            startDate = DateTime.Parse((string)start["dateTime"],
                                System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (start.ContainsKey("date"))
                        {
                            // A date-only value parses to midnight of that day, and this is what
                            // marks the event as all-day.
                            startDate = DateTime.Parse((string)start["date"],
                                System.Globalization.CultureInfo.InvariantCulture);
                            isAllDay = true;
                        }
                    }

                    // EndDate
                    DateTime endDate = DateTime.Now;
                    // The end follows the same rules as the start and also falls back to the
                    // current local time when it is absent.
                    if (@event.ContainsKey("end"))
                    {
                        var end = (JsonObject)@event["end"];
                        if (end.ContainsKey("dateTime"))
                        {
                            endDate = DateTime.Parse((string)end["dateTime"],
                                System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (end.ContainsKey("date"))
                        {
                            endDate = DateTime.Parse((string)end["date"],
                                System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    // Stays null for events without a recurrence list or without any RRULE line,
                    // so those appointments do not repeat.
                    Recurrence recurrence = null;
                    if (@event.ContainsKey("recurrence"))
                    {
                        // Each RRULE line builds a fresh Recurrence that replaces the previous
                        // one, so when there are several RRULE lines the last one wins; lines of
                        // other kinds are skipped.
                        foreach (string rule in @event["recurrence"].ToArrayList().Cast<string>())
                        {
                            if (rule.StartsWith("RRULE:"))
                            {
                                var parsedRule = ruleParser.ParseRule(rule);

                                // The recurrence starts on the event's start day, with the time of
                                // day dropped.
                                recurrence = new Recurrence
                                {
                                    StartDate = startDate.Date
                                };

                                // Without INTERVAL, each unit counts as 1.
                                int interval = 1;
                                if (parsedRule.ContainsKey("INTERVAL"))
                                    interval = (int)parsedRule["INTERVAL"];
                                // FREQ is read with the indexer, so a parsed rule without it
                                // throws KeyNotFoundException; a FREQ value not listed below
                                // leaves Pattern as a new Recurrence has it.
                                string pattern = (string)parsedRule["FREQ"];
                                // Frequencies shorter than a day become FrequentlyRecurring with a
                                // TimeSpan interval, while daily and longer ones store the count
                                // in the unit's own property; for example, HOURLY with INTERVAL 3
                                // gives a 3-hour interval, and WEEKLY with INTERVAL 2 sets Weeks
                                // to 2.
                                switch (pattern)
                                {
                                    case "SECONDLY":
                                        recurrence.Pattern = RecurrencePattern.FrequentlyRecurring;
                                        recurrence.Interval = TimeSpan.FromSeconds(interval);
                                        break;
                                    case "MINUTELY":
                                        recurrence.Pattern = RecurrencePattern.FrequentlyRecurring;
                                        recurrence.Interval = TimeSpan.FromMinutes(interval);
                                        break;
                                    case "HOURLY":
                                        recurrence.Pattern = RecurrencePattern.FrequentlyRecurring;
                                        recurrence.Interval = TimeSpan.FromHours(interval);
                                        break;
                                    case "DAILY":
                                        recurrence.Pattern = RecurrencePattern.Daily;
                                        recurrence.Days = interval;
                                        break;
                                    case "WEEKLY":
                                        recurrence.Pattern = RecurrencePattern.Weekly;
                                        recurrence.Weeks = interval;
                                        break;
                                    case "MONTHLY":
                                        recurrence.Pattern = RecurrencePattern.Monthly;
                                        recurrence.Months = interval;
                                        break;
                                    case "YEARLY":
                                        recurrence.Pattern = RecurrencePattern.Yearly;
                                        recurrence.Years = interval;
                                        break;
                                }

								// WEEKLY

								if (recurrence.Pattern == RecurrencePattern.Weekly &&
									parsedRule.ContainsKey("BYDAY"))
								{
									// Day codes are OR-ed into one flags value, so BYDAY entries
									// MO and WE give Monday | Wednesday; a code not listed, such
									// as one with a leading number, adds nothing.
									DaysOfWeek days = DaysOfWeek.None;

									foreach (string day in (string[])parsedRule["BYDAY"])
									{
										switch (day)
										{
											case "MO": days |= DaysOfWeek.Monday; break;
											case "TU": days |= DaysOfWeek.Tuesday; break;
											case "WE": days |= DaysOfWeek.Wednesday; break;
											case "TH": days |= DaysOfWeek.Thursday; break;
											case "FR": days |= DaysOfWeek.Friday; break;
											case "SA": days |= DaysOfWeek.Saturday; break;
											case "SU": days |= DaysOfWeek.Sunday; break;
										}
									}

									recurrence.DaysOfWeek = days;
                                }

								// MONTHLY

								if (recurrence.Pattern == RecurrencePattern.Monthly &&
									parsedRule.ContainsKey("BYDAY"))
								{
									string[] parts = (string[])parsedRule["BYDAY"];

									// The loop body ends with break, so at most the first BYDAY
									// entry is used, and nothing here is set when that first entry
									// does not parse as an ordinal plus a day code.
									int i = 0;
									while (i < parts.Length &&
										       TryParseOrdinal(parts[i], out int ordinal, out string dayCode))
									{
										// Weekday is kept when the day code is none of the seven
										// listed.
										DayOfWeekType day = DayOfWeekType.Weekday;

										switch (dayCode)
										{
											case "MO": day = DayOfWeekType.Monday; break;
											case "TU": day = DayOfWeekType.Tuesday; break;
											case "WE": day = DayOfWeekType.Wednesday; break;
											case "TH": day = DayOfWeekType.Thursday; break;
											case "FR": day = DayOfWeekType.Friday; break;
											case "SA": day = DayOfWeekType.Saturday; break;
											case "SU": day = DayOfWeekType.Sunday; break;
										}

										recurrence.Day = day;

										// An entry split into ordinal 2 and day code TU gives the
										// second Tuesday of the month; ordinals other than 1 to 4
										// and -1 leave Occurrence unchanged.
										recurrence.MonthlyRecurrence = MonthlyRecurrence.NthDay;
										switch (ordinal)
										{
											case 1: recurrence.Occurrence = Occurrence.First; break;
											case 2: recurrence.Occurrence = Occurrence.Second; break;
											case 3: recurrence.Occurrence = Occurrence.Third; break;
											case 4: recurrence.Occurrence = Occurrence.Fourth; break;
											case -1: recurrence.Occurrence = Occurrence.Last; break;
										}

										break;
									}
								}

								// YEARLY

								if (recurrence.Pattern == RecurrencePattern.Yearly)
								{
									// A yearly rule with BYDAY becomes the nth weekday in the
									// start's month, and one without BYDAY repeats on the start's
									// day and month; with a start whose Day is 14 and Month is 3,
									// either branch stores DayOfMonth 14 and MonthOfYear 3.
									if (parsedRule.ContainsKey("BYDAY"))
									{
										string[] parts = (string[])parsedRule["BYDAY"];

										int i = 0;
										// As in the monthly case, only the first entry is read,
										// and nothing in this branch is set when that entry has no
										// ordinal.
										while (i < parts.Length &&
											       TryParseOrdinal(parts[i], out int ordinal, out string dayCode))
										{
											DayOfWeekType day = DayOfWeekType.Weekday;

											switch (dayCode)
											{
												case "MO": day = DayOfWeekType.Monday; break;
												case "TU": day = DayOfWeekType.Tuesday; break;
												case "WE": day = DayOfWeekType.Wednesday; break;
												case "TH": day = DayOfWeekType.Thursday; break;
												case "FR": day = DayOfWeekType.Friday; break;
												case "SA": day = DayOfWeekType.Saturday; break;
												case "SU": day = DayOfWeekType.Sunday; break;
											}

											recurrence.Day = day;
											recurrence.YearlyRecurrence = YearlyRecurrence.NthDayOfMonth;
											switch (ordinal)
											{
												case 1: recurrence.Occurrence = Occurrence.First; break;
												case 2: recurrence.Occurrence = Occurrence.Second; break;
												case 3: recurrence.Occurrence = Occurrence.Third; break;
												case 4: recurrence.Occurrence = Occurrence.Fourth; break;
												case -1: recurrence.Occurrence = Occurrence.Last; break;
											}
											recurrence.DayOfMonth = startDate.Day;
											recurrence.MonthOfYear = startDate.Month;
											break;
										}
									}
									else
									{
										recurrence.YearlyRecurrence = YearlyRecurrence.NthDayOfYear;
										recurrence.DayOfMonth = startDate.Day;
										recurrence.MonthOfYear = startDate.Month;
									}
								}
								
                                // Recurrence range

                                if (parsedRule.ContainsKey("UNTIL"))
                                {
                                    // UNTIL arrives already converted to a DateTime by the rule
                                    // parser.
                                    recurrence.EndDate = (DateTime)parsedRule["UNTIL"];
                                    recurrence.RecurrenceEnd = RecurrenceEnd.EndByDate;
                                }

                                // COUNT is checked after UNTIL, so when a rule carries both,
                                // RecurrenceEnd ends as EndAfter while EndDate stays set.
                                if (parsedRule.ContainsKey("COUNT"))
                                {
                                    recurrence.NumOccurrences = (int)parsedRule["COUNT"];
                                    recurrence.RecurrenceEnd = RecurrenceEnd.EndAfter;
                                }
                            }
                        }
                    }

                    // Every event becomes one appointment, including an event whose dates fell
                    // back to the current time.
                    Appointment appointment = new Appointment();
                    appointment.Subject = summary;
                    appointment.Details = description;
                    appointment.StartTime = startDate;
                    appointment.EndTime = endDate;
                    appointment.AllDayEvent = isAllDay;
                    appointment.Recurrence = recurrence;

                    schedule.Items.Add(appointment);
                }

                // A missing nextPageToken ends the do-while loop; otherwise the next request asks
                // for the page this token names.
                pageToken = root.ContainsKey("nextPageToken") ? (string)root["nextPageToken"] : null;
            }
        }
        while (pageToken != null);

        return schedule;
    }

    /// <summary>
    /// Splits a BYDAY value into a numeric prefix and a day code using ordinalRegex; the day code
    /// is the text after the first match.Value.Length characters, which is the rest of the value
    /// when the match begins the string. For example, "2TU" with a match of "2" gives 2 and "TU";
    /// int.Parse needs the matched text to be a whole number that fits an int.
    /// </summary>
    private static bool TryParseOrdinal(string value, out int ordinal, out string day)
    {
        Match match = ordinalRegex.Match(value);
        if (match.Success)
        {
            ordinal = int.Parse(match.Value);
            day = value.Substring(match.Value.Length);
            return true;
        }

        // The out parameters must still be assigned on failure, but callers stop on the false
        // result.
        ordinal = -1;
        day = value;
        return false;
    }

    /// <summary>
    /// The pattern text comes from StringTable, which loads its whole table the first time any
    /// string is looked up.
    /// </summary>
    private static readonly Regex ordinalRegex = new Regex(StringTable.GetString(25460));
}
