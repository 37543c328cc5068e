/*
 * Application exception that carries the fixed message "Invalid Parameter".
 */
namespace SevenZip
{
	class InvalidParamException : System.ApplicationException
	{
		public InvalidParamException() : base("Invalid Parameter") { }
	}
}
