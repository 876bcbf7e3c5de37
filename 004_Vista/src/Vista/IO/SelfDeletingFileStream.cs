/*
 * A FileStream over an existing file, opened read/write, that deletes the file when disposed. The
 * base stream is closed first so that its handle is released before the delete. A failed delete is
 * traced as a warning and not thrown.
 */
using System;
using System.IO;
using Vista.Diagnostics;

namespace Vista.IO
{
   public class SelfDeletingFileStream : FileStream
   {

      string fileName;
      public SelfDeletingFileStream( string tempFile )
        : base( tempFile, FileMode.Open, FileAccess.ReadWrite )
      {
        fileName = tempFile;
      }

      protected override void Dispose( bool disposing )
      {
        base.Dispose( disposing );
        try
        {
          if( File.Exists( fileName ) )
          {
            File.Delete( fileName );
          }
        }
        catch( Exception ex )
        {
          TraceQueue.Trace( "Exception deleting temporary file: " + ex.Message, TracingLevel.Warning, this );
        }
      }
   }
}
