/*
 * A modal child window for editing a recurrence. Radio buttons choose a daily, weekly, monthly or
 * yearly pattern and show the matching panel, and a second group of radio buttons picks how the
 * recurrence ends. The public properties keep no state of their own: they read and write the
 * dialog's controls directly. Numeric getters parse text boxes and fall back to 1 when the text is
 * not an integer. DayOfMonth reads Pattern to decide which of two text boxes to parse, and OK or
 * Cancel set DialogResult to close the window.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MindFusion.Scheduling;

namespace MindFusion.Scheduling.Silverlight.Samples.CS.OnlineDemo
{
	public partial class RecurrenceWindow : ChildWindow
    {
		/// <summary>
		/// Fills the month list with twelve names in calendar order, so a list index is a
		/// zero-based month number that MonthOfYear passes through unchanged.
		/// </summary>
		public RecurrenceWindow()
        {
            InitializeComponent();
            monthComboBox.Items.Add("January");
            monthComboBox.Items.Add("February");
            monthComboBox.Items.Add("March");
            monthComboBox.Items.Add("April");
            monthComboBox.Items.Add("May");
            monthComboBox.Items.Add("June");
            monthComboBox.Items.Add("July");
            monthComboBox.Items.Add("August");
            monthComboBox.Items.Add("September");
            monthComboBox.Items.Add("October");
            monthComboBox.Items.Add("November");
            monthComboBox.Items.Add("December");
            // Selecting January up front means MonthOfYear reads 0 rather than -1 until a caller
            // sets it.
            monthComboBox.SelectedIndex = 0;
        }
		
		private void okButton_Click(object sender, RoutedEventArgs e)
        {
        	// Setting DialogResult closes the ChildWindow, and the caller reads true for OK and
        	// false for Cancel.
        	this.DialogResult = true;
		}
		
		private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
        	this.DialogResult = false;
		}

		private void dailyRadioButton_Click(object sender, RoutedEventArgs e)
        {
			// Each pattern handler shows its own panel and collapses the other three, so exactly
			// one pattern panel is visible after any of them runs. The Pattern setter also calls
			// these handlers, passing null event args, which they never read.
			dailyPanel.Visibility = Visibility.Visible;
			weeklyPanel.Visibility = Visibility.Collapsed;
			monthlyPanel.Visibility = Visibility.Collapsed;
			yearlyPanel.Visibility = Visibility.Collapsed;
		}

		private void weeklyRadioButton_Click(object sender, RoutedEventArgs e)
        {
			dailyPanel.Visibility = Visibility.Collapsed;
			weeklyPanel.Visibility = Visibility.Visible;
			monthlyPanel.Visibility = Visibility.Collapsed;
			yearlyPanel.Visibility = Visibility.Collapsed;
		}

		private void monthlyRadioButton_Click(object sender, RoutedEventArgs e)
        {
			dailyPanel.Visibility = Visibility.Collapsed;
			weeklyPanel.Visibility = Visibility.Collapsed;
			monthlyPanel.Visibility = Visibility.Visible;
			yearlyPanel.Visibility = Visibility.Collapsed;
		}

		private void yearlyRadioButton_Click(object sender, RoutedEventArgs e)
        {
			dailyPanel.Visibility = Visibility.Collapsed;
			weeklyPanel.Visibility = Visibility.Collapsed;
			monthlyPanel.Visibility = Visibility.Collapsed;
			yearlyPanel.Visibility = Visibility.Visible;
		}

		private void noEndRadioButton_Click(object sender, RoutedEventArgs e)
        {
			// The three end radio buttons sit in separate panels and share endGroup; every end
			// Click handler also clears the other two by hand.
			endAfterRadioButton.IsChecked = false;
			endByRadioButton.IsChecked = false;
		}

		private void endAfterRadioButton_Click(object sender, RoutedEventArgs e)
        {
			noEndRadioButton.IsChecked = false;
			endByRadioButton.IsChecked = false;
		}

		private void endByRadioButton_Click(object sender, RoutedEventArgs e)
        {
			noEndRadioButton.IsChecked = false;
			endAfterRadioButton.IsChecked = false;
		}

				/// <summary>
		/// Gets or sets the recurrence pattern.
		/// </summary>
		public RecurrencePattern Pattern 
		{
			get
			{
				// Buttons are tested in a fixed order, and the first checked one decides the
				// result.
				if (dailyRadioButton.IsChecked == true)
					return RecurrencePattern.Daily;
				else if (weeklyRadioButton.IsChecked == true)
					return RecurrencePattern.Weekly;
				else if (monthlyRadioButton.IsChecked == true)
					return RecurrencePattern.Monthly;
				else if (yearlyRadioButton.IsChecked == true)
					return RecurrencePattern.Yearly;
				// Reached only when no pattern button is checked. The setter has no case that
				// produces this value.
				return RecurrencePattern.ByTimeInterval;
			}
			set
			{
				// Any pattern other than the four listed leaves the current selection unchanged.
				// The checked pattern's panel is shown, as its button's Click shows it.
				switch (value)
				{
					case RecurrencePattern.Daily:
						dailyRadioButton.IsChecked = true;
						// The handler is called by hand here, so the panel shown always matches
						// the pattern just set.
						dailyRadioButton_Click(this, null);
						break;
					case RecurrencePattern.Weekly:
						weeklyRadioButton.IsChecked = true;
						weeklyRadioButton_Click(this, null);
						break;
					case RecurrencePattern.Monthly:
						monthlyRadioButton.IsChecked = true;
						monthlyRadioButton_Click(this, null);
						break;
					case RecurrencePattern.Yearly:
						yearlyRadioButton.IsChecked = true;
						yearlyRadioButton_Click(this, null);
						break;
				}
			}
        }

		/// <summary>
		/// Gets or sets the number of days between two occurrences.
		/// </summary>
		public int Days
		{
            get
            {
                // Any text that is not an integer, such as "" or "abc", yields 1. Parsed values
                // are returned as they are, so "0" or "-3" come back as 0 and -3.
                int numDays = 0;
                if (!Int32.TryParse(daysTextBox.Text, out numDays))
                    return 1;
                return numDays;
            }
            set { daysTextBox.Text = value.ToString(); }
        }

		/// <summary>
		/// Gets or sets the number of weeks between two occurrences.
		/// </summary>
		public int Weeks
		{
            get
            {
                // Uses the same fallback as Days: unparsable text reads as 1 week.
                int numWeeks = 0;
                if (!Int32.TryParse(weeksTextBox.Text, out numWeeks))
                    return 1;
                return numWeeks;
            }
            set { weeksTextBox.Text = value.ToString(); }
        }

		/// <summary>
		/// Gets or sets the days of week of weekly event occurrences.
		/// </summary>
		public DaysOfWeek DaysOfWeek
		{
			get
			{
                // Starts with no flags set and ORs in one flag per checked box. With Monday and
                // Friday checked the result is Monday | Friday, and with nothing checked it is 0.
                DaysOfWeek days = 0;
				if (mondayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Monday;
				if (tuesdayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Tuesday;
				if (wednesdayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Wednesday;
				if (thursdayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Thursday;
				if (fridayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Friday;
				if (saturdayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Saturday;
				if (sundayCheckBox.IsChecked == true)
					days |= DaysOfWeek.Sunday;
				return days;
			}
			set
			{
				// The setter only checks boxes whose flag is set and never unchecks any. For
				// example, if Monday is already checked and the value Friday is assigned, the
				// getter then returns Monday | Friday.
				if ((value & DaysOfWeek.Monday) == DaysOfWeek.Monday)
					mondayCheckBox.IsChecked = true;
				if ((value & DaysOfWeek.Tuesday) == DaysOfWeek.Tuesday)
					tuesdayCheckBox.IsChecked = true;
				if ((value & DaysOfWeek.Wednesday) == DaysOfWeek.Wednesday)
					wednesdayCheckBox.IsChecked = true;
				if ((value & DaysOfWeek.Thursday) == DaysOfWeek.Thursday)
					thursdayCheckBox.IsChecked = true;
				if ((value & DaysOfWeek.Friday) == DaysOfWeek.Friday)
					fridayCheckBox.IsChecked = true;
				if ((value & DaysOfWeek.Saturday) == DaysOfWeek.Saturday)
					saturdayCheckBox.IsChecked = true;
				if ((value & DaysOfWeek.Sunday) == DaysOfWeek.Sunday)
					sundayCheckBox.IsChecked = true;
			}
        }

		/// <summary>
		/// Gets or sets the day of month of monthly and annual event occurrences.
		/// </summary>
		public int DayOfMonth
		{
            get
            {
                // The text box read depends on the current Pattern. With Monthly the monthly box
                // is parsed and with Yearly the yearly box is parsed; for Daily, Weekly or no
                // pattern, 1 is returned without reading either. Unparsable text also gives 1.
                int day = 1;
                if (Pattern == RecurrencePattern.Monthly)
                {
                    if (!Int32.TryParse(dayOfMonthTextBox.Text, out day))
                        return 1;
                }
                else if (Pattern == RecurrencePattern.Yearly)
                {
                    if (!Int32.TryParse(dayOfMonth2TextBox.Text, out day))
                        return 1;
                }
                return day;
            }
            set
            {
                // Both boxes get the same value, so it is shown whichever of the monthly or yearly
                // panels the user ends up choosing.
                dayOfMonthTextBox.Text = value.ToString();
                dayOfMonth2TextBox.Text = value.ToString();
            }
        }

		/// <summary>
		/// Gets or sets the number of months between two occurrences of a monthly
		/// event.
		/// </summary>
		public int Months
		{
            get
            {
                int numMonths = 0;
                // Unparsable text reads as 1 month, as with Days and Weeks.
                if (!Int32.TryParse(monthsTextBox.Text, out numMonths))
                    return 1;
                return numMonths;
            }
            set
            {
                monthsTextBox.Text = value.ToString();
            }
        }

		/// <summary>
		/// Gets or sets the month of year in which event occurrences appear.
		/// </summary>
		public int MonthOfYear
		{
            get
            {
                // Zero-based: January is 0 and December is 11, following the order in which the
                // constructor added the names.
                return monthComboBox.SelectedIndex;
            }
            set{
                monthComboBox.SelectedIndex = value;
			}
        }

		/// <summary>
		/// Gets or sets the condition for recurrence termination.
		/// </summary>
		public RecurrenceEnd End
		{
			get
			{
				// Tested in a fixed order, and NoEndDate is returned both when that button is
				// checked and when none is.
				if (noEndRadioButton.IsChecked == true)
					return RecurrenceEnd.NoEndDate;
				else if (endAfterRadioButton.IsChecked == true)
					return RecurrenceEnd.AfterCount;
				else if (endByRadioButton.IsChecked == true)
					return RecurrenceEnd.AtDate;
				return RecurrenceEnd.NoEndDate;
			}
			set
			{
				// Unlike the end Click handlers, this setter checks only the chosen button and
				// does not clear the other two itself. Values other than the three listed change
				// nothing.
				switch (value)
				{
					case RecurrenceEnd.NoEndDate:
						noEndRadioButton.IsChecked = true;
						break;
					case RecurrenceEnd.AfterCount:
						endAfterRadioButton.IsChecked = true;
						break;
					case RecurrenceEnd.AtDate:
						endByRadioButton.IsChecked = true;
						break;
				}
			}
        }

		/// <summary>
		/// Gets or sets the number of occurrences in an "AfterCount" recurrence.
		/// </summary>
		public int NumOccurrences
		{
            get
            {
                int numOccurrences = 1;
                // Unparsable text reads as 1 occurrence.
                if (!Int32.TryParse(numOccurrencesTextBox.Text, out numOccurrences))
                    return 1;
                return numOccurrences;
            }
            set
            {
                numOccurrencesTextBox.Text = value.ToString();
            }
        }

		/// <summary>
		/// Gets or sets the ending date of recurrence for "AtDate" recurrences.
		/// </summary>
		public DateTime? EndDate
		{
            get
            {
                // Returns null when no date is picked, and returns the picked date whatever End is
                // set to.
                return endDatePicker.SelectedDate;
            }
            set
            {
                endDatePicker.SelectedDate = value;
            }
        }
    }
}
