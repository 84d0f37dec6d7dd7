using System;

namespace DateTimeValues
{
    /// <summary>
    /// Does the host's part: creates the application and runs it; its startup shows MainPage.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }
    }
}
