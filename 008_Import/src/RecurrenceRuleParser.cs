/*
 * Pulls known parts out of one iCalendar RRULE line with a set of regular expressions and returns
 * them in a dictionary whose keys come from StringTable. Each part is matched on its own and
 * stored only when its pattern matches. Numbers are converted to int, UNTIL to DateTime, and BYDAY
 * is kept as an array of the comma-separated codes. Callers read the dictionary by key, so a part
 * absent from the rule is simply missing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>Contains methods to process recurrence rules in iCalendar format.</summary>
internal class RecurrenceRuleParser
{
    /// <summary>Converts an iCalendar recurrence rule to a dictionary.</summary>
    public Dictionary<string, object> ParseRule(string rule)
    {
        var entries = new Dictionary<string, object>();

        // FREQ
        var freqMatch = freqRegex.Match(rule);
        if (freqMatch.Success)
        {
            // Group 1 of each pattern holds the value, and callers find it only if the StringTable
            // key equals the name they look up.
            string value = freqMatch.Groups[1].Value;
            entries[StringTable.GetString(25409)] = value;
        }

        // INTERVAL
        var intervalMatch = intervalRegex.Match(rule);
        if (intervalMatch.Success)
        {
            // int.Parse throws FormatException or OverflowException when the captured text is not
            // a number that fits an int, which fails the whole parse.
            int interval = int.Parse(intervalMatch.Groups[1].Value);
            entries[StringTable.GetString(25138)] = interval;
        }

        // COUNT
        var countMatch = countRegex.Match(rule);
        if (countMatch.Success)
        {
            int count = int.Parse(countMatch.Groups[1].Value);
            entries[StringTable.GetString(25145)] = count;
        }

        // UNTIL
        var untilMatch = untilRegex.Match(rule);
        if (untilMatch.Success)
        {
            // ParseDate throws FormatException when the value fits none of dateFormats.
            DateTime until = ParseDate(untilMatch.Groups[1].Value);
            entries[StringTable.GetString(25123)] = until;
        }

        // BYDAY
        var byDayMatches = byDayRegex.Matches(rule);
        // Only the first BYDAY match is used, and its value is split on commas without trimming,
        // so "MO,WE" yields the two codes MO and WE.
        if (byDayMatches.Count > 0)
        {
            var days = byDayMatches[0].Groups[1].Value.Split(',');
            entries[StringTable.GetString(25133)] = days;
        }

        // BYMONTH
        var byMonthMatches = byMonthRegex.Matches(rule);
        if (byMonthMatches.Count > 0)
        {
            // Only the first BYMONTH match is read.
            int month = int.Parse(byMonthMatches[0].Groups[1].Value);
            entries[StringTable.GetString(25047)] = month;
        }

        // BYYEARDAY
        var byYearDayMatch = byYearDayRegex.Match(rule);
        if (byYearDayMatch.Success)
        {
            int yearDay = int.Parse(byYearDayMatch.Groups[1].Value);
            entries[StringTable.GetString(25055)] = yearDay;
        }

        return entries;
    }

    /// <summary>
    /// These are instance fields, so each parser instance builds its own set of Regex objects.
    /// </summary>
    private readonly Regex freqRegex = new Regex(StringTable.GetString(25029));
    private readonly Regex intervalRegex = new Regex(StringTable.GetString(25034));
    private readonly Regex countRegex = new Regex(StringTable.GetString(25083));
    private readonly Regex byDayRegex = new Regex(StringTable.GetString(25071));
    private readonly Regex untilRegex = new Regex(StringTable.GetString(24988));
    private readonly Regex byMonthRegex = new Regex(StringTable.GetString(24972));
    private readonly Regex byYearDayRegex = new Regex(StringTable.GetString(25022));

    private static readonly string[] dateFormats =
    [
        StringTable.GetString(25006), StringTable.GetString(24923), StringTable.GetString(24905),
        StringTable.GetString(24952), StringTable.GetString(24849), StringTable.GetString(24843),
        StringTable.GetString(24870), StringTable.GetString(24789), StringTable.GetString(24773),
        StringTable.GetString(24822), StringTable.GetString(24802), StringTable.GetString(24735),
        StringTable.GetString(24717), StringTable.GetString(24766), StringTable.GetString(24736),
        StringTable.GetString(24659), StringTable.GetString(24642), StringTable.GetString(24690)
    ];

    /// <summary>
    /// ParseExact tries each pattern in dateFormats with the invariant culture and no styles, and
    /// throws FormatException if none matches the whole value.
    /// </summary>
    private static DateTime ParseDate(string value)
    {
        return DateTime.ParseExact(value, dateFormats, System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.None);
    }
}
