/*
 * Integer codes for schedule frequency and for job, process and service status; job and process
 * status values never overlap, while service and frequency values both use 1 to 4.
 */
namespace BrireTor.CodeSchedule.Library
{
	#region "Enums"

	public enum EnumFrequencyType
	{
		Once = 1,
		Daily = 2,
		Weekly = 3,
		Monthly = 4
	}

	public enum EnumJobStatus:int
	{
		Running = 6
		, Stopping = 7
		, Failed = 8
		, Successful = 9
		, Aborted = 10
		, Unknown = 17
		, StartedWithErrors = 19
	}

	public enum EnumProcessStatus: int
	{
		Starting = 11
		, Running = 12
		, Stopping = 13
		, Failed = 14
		, Successful = 15
		, Aborted = 16
		, Unknown = 18
	}

	public enum EnumServiceStatus: int
	{
		Starting = 1
		, Running = 2
		, Stopping = 3
		, Stopped = 4
	}

	#endregion
}
