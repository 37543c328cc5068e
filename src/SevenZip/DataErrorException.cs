/*
 * Application exception that carries the fixed message "Data Error".
 */
namespace SevenZip
{
	class DataErrorException : System.ApplicationException
	{
		public DataErrorException() : base("Data Error") { }
	}
}
