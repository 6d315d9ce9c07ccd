using System;

namespace Zenlelio.WELVIREL.PiWeb.Common.DateTime
{
	/// <summary>
	/// DateTimeOffset extension methods
	/// </summary>
	public static class DateTimeOffsetExtensions
	{
		/// <summary>
		/// Truncate DateTimeOffset instance to a specific precision
		/// </summary>
		/// <param name="dateTimeOffset">The DateTimeOffset to truncate.</param>
		/// <param name="timeSpan">The precision to round DateTimeOffset to.</param>
		/// <returns>The truncated DateTimeOffset.</returns>
		public static global::System.DateTimeOffset Truncate(this global::System.DateTimeOffset dateTimeOffset, TimeSpan timeSpan)
		{
			// A zero span would make the modulo below divide by zero.
			if (timeSpan == TimeSpan.Zero)
			{
				throw new ArgumentException("The timespan to truncate must be larger then 0.");
			}

			// Works on local clock ticks, not UTC. Truncating 10:37 to 15 minutes gives 10:30 with
			// the offset kept. A negative span truncates like its positive counterpart.
			return dateTimeOffset.AddTicks(-(dateTimeOffset.Ticks % timeSpan.Ticks));
		}
	}
}
