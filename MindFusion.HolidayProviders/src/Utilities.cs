using System;

namespace MindFusion.HolidayProviders
{
static class Utilities
{
    /// <summary>
    /// Computes Gregorian Easter Sunday. N is the month (3 or 4) and P is the day.
    /// </summary>
    public static DateTime EasterSundayOf(int year)
    {
        int X = year;
        int A = X % 19;						// Metonic cycle
	    int B = X / 100;					// century
	    int C = X % 100;
	    int D = B / 4;
	    int E = B % 4;
	    int F = (B + 8) / 25;				// Gregorian leap year correction
	    int G = (B - F + 1) / 3;			// Metonic cycle prolongation
	    int H = (19 * A + B - D - G + 15) % 30;	// Metonic cycle correction
	    int I = C / 4;						// leap year
	    int K = C % 4;						// leap year
	    int L = (32 + 2 * E + 2 * I - H - K) % 7;
	    // M adjusts for late-April edge cases by shifting the result back by 7 * M days.
	    int M = (A + 11 * H + 22 * L) / 451;
	    int N = (H + L - 7 * M + 114) / 31;	// N = month, March = 3, April = 4
	    int P = (H + L - 7 * M + 114) % 31 + 1;	// day in month
		
        DateTime easter = new DateTime(year, N, P);
        return easter;
    }

    /// <summary>
    /// Computes Julian-calendar Easter, then converts it to the Gregorian date by adding 13 days.
    /// </summary>
    public static DateTime OrtodoxEasterSundayOf(int year)
    {
        int a = (19 * (year % 19) + 15) % 30;
        int b = (2 * (year % 4) + 4 * (year % 7) + 6 * a + 6) % 7;

        DateTime ostern;
        // When a + b > 9 the Julian date falls in April on day a + b - 9. Otherwise it falls in
        // March on day a + b + 22.
        if(a + b > 9)
            ostern = new DateTime(year, 4, (a + b) - 9);
        else
            ostern = new DateTime(year, 3, (a + b) + 22);
        // The fixed 13-day Julian-to-Gregorian offset holds only for years 1900 to 2099.
        ostern += new TimeSpan(13, 0, 0, 0);
        return ostern;
    }
}
}
