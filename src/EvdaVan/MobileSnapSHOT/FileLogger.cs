/*
 * Writes debug text to a file named debug.txt, resolved against the process's current directory.
 * Any exception is caught, and the exception and its stack trace are passed to outputDebugError.
 */
using System;
using System.IO;

namespace EvdaVan.MobileSnapSHOT
{
	public class FileLogger 
	{
		public static void outputDebugLog (string debugText, bool append = true)
		{
		}
		public static void outputDebugError (object debugText, bool append = true)
		{
		}
		
		public FileLogger ()
		{
		}

		public static void outputToLogFile (string debugText, bool append=true)
		{
			try
			{
				// With append false the file is overwritten; with true the line is added at the
				// end.
				StreamWriter writer = new StreamWriter("debug.txt", append);
				writer.WriteLine(debugText);
				writer.Close();
			}
			catch (Exception e) 
			{
				outputDebugError(e);
				outputDebugError (e.StackTrace);
			}
		}
	}
}
