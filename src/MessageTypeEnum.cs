/// <summary>
/// Message severities from notification to error, numbered 0 to 2.
/// </summary>
public enum MessageTypeEnum
{
	Nofication = 0,
	Warning = 1,
	Error = 2
}
