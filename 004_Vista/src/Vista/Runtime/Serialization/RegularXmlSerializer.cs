/*
 * Implements IFormatter over XML: each Serialize overload wraps its output in an indented
 * XmlTextWriter and hands the object graph, with a fresh SerializerState, to
 * XmlSerializationUtility.WriteInstance. Each Deserialize overload loads the whole input into an
 * XmlDocument and passes its root element to XmlSerializationUtility.ReadInstance, either building
 * a RootType object or filling an existing instance. The ThrowErrors setting is passed down to the
 * utility and decides whether failures are rethrown or end in a fallback value. The static file
 * helpers read XML into an existing object, or write an object to a temporary file and copy it
 * over the target only after writing succeeds.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Xml;

using Vista.Diagnostics;

namespace Vista.Runtime.Serialization
{
    public class RegularXmlSerializer : IFormatter
    {
        protected SerializationBinder _binder;
        protected ISurrogateSelector  _surrogate;
        protected StreamingContext    _context;
        /// <summary>
        /// Target type when Deserialize(Stream) builds a new object. When errors are suppressed, it
        /// is also the type of the fallback instance.
        /// </summary>
        protected Type                _rootType;

        /// <summary>
        /// When false, read failures give null, a default instance or an untouched target instead
        /// of an exception.
        /// </summary>
        protected bool _throwErrors;


        /// <summary>
        /// Errors are rethrown unless the caller opts out.
        /// </summary>
        public RegularXmlSerializer( Type RootType ) : this( RootType, true ) {}
        public RegularXmlSerializer( Type RootType, bool ThrowErrors )
        {
            _throwErrors = ThrowErrors;
            _rootType    = RootType;
        }

        public System.Runtime.Serialization.SerializationBinder Binder
        {
            get { return _binder; }
            set { _binder = value; }
        }

        public System.Runtime.Serialization.StreamingContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public Type RootType
        {
            get { return _rootType; }
            set { _rootType = value; }
        }

        public ISurrogateSelector SurrogateSelector
        {
            get { return _surrogate; }
            set { _surrogate = value; }
        }

        public bool ThrowErrors
        {
            get { return _throwErrors; }
            set { _throwErrors = value; }
        }


        //-----------------------------------------------------------------
        // Serialize
        //-----------------------------------------------------------------
        public void Serialize( Stream SerializationStream, object Graph )
        {
            this.Serialize( SerializationStream, Graph, Encoding.UTF8 );
        }

        public void Serialize( Stream SerializationStream, object Graph, Encoding XmlEncoding )
        {
            XmlTextWriter Writer = new XmlTextWriter( SerializationStream, XmlEncoding );
            // Each nesting level is indented by two spaces.
            Writer.Indentation = 2;
            Writer.Formatting  = Formatting.Indented;


            this.Serialize( Writer, Graph );
            // The XmlTextWriter is flushed first so its buffered output reaches the stream.
            Writer.Flush();
            SerializationStream.Flush();
        }

        public void Serialize( TextWriter SerializationStream, object Graph )
        {
            // The output encoding is the TextWriter's own, not the Encoding argument the Stream
            // overload takes.
            XmlTextWriter Writer = new XmlTextWriter( SerializationStream );
            Writer.Indentation = 2;
            Writer.Formatting  = Formatting.Indented;


            this.Serialize( Writer, Graph );
            SerializationStream.Flush();
        }

        public void Serialize( XmlTextWriter SerializationStream, object Graph )
        {
            // Each call gets its own SerializerState, so two serializations share nothing.
            SerializerState State = new SerializerState( SerializationStream );
            XmlSerializationUtility.WriteInstance( State, Graph, ThrowErrors );
        }


        //-----------------------------------------------------------------
        // Deserialize
        //-----------------------------------------------------------------
        public object Deserialize( Stream SerializationStream )
        {
            try
            {
                XmlDocument GraphDoc = new XmlDocument();
                // With no resolver, DTDs and external entities named in the document are not
                // fetched while loading.
                GraphDoc.XmlResolver = null;
                GraphDoc.Load( SerializationStream );
                DeserializerState State = new DeserializerState();
                return XmlSerializationUtility.ReadInstance( State, GraphDoc.DocumentElement, _rootType, _throwErrors );
            }
            catch( Exception ex )
            {
                if( ThrowErrors )
                    throw ex;

                // Suppressed failure: a default RootType instance is created by full name through
                // the parameterless constructor. If that also fails, null is returned.
                try { return RootType.Assembly.CreateInstance( RootType.FullName ); }
                catch { return null; }
            }
        }

        public void Deserialize( Stream SerializationStream, object Instance )
        {
            try
            {
                // A null or empty stream leaves Instance unchanged. Length throws
                // NotSupportedException on a non-seekable stream, and the catch below handles that
                // like any other error.
                if( SerializationStream == null || SerializationStream.Length == 0 )
                    return;


                XmlDocument GraphDoc = new XmlDocument();
                GraphDoc.XmlResolver = null;
                GraphDoc.Load( SerializationStream );
                DeserializerState State = new DeserializerState();
                // Fills the caller's object in place, so the return value of ReadInstance is not
                // needed.
                XmlSerializationUtility.ReadInstance( State, GraphDoc.DocumentElement, Instance, _throwErrors );
            }
            catch( Exception ex )
            {
                if( ThrowErrors )
                    throw ex;
            }
        }


        public static void Deserialize( string fileName, Type type, object obj )
        {
            Deserialize( fileName, type, obj, false );
        }


        /// <summary>
        /// Returns true after a successful read, and also for an empty file, which leaves obj
        /// untouched. Returns false for a missing file or any caught exception when throwErrors is
        /// false.
        /// </summary>
        public static bool Deserialize( string fileName, Type type, object obj, bool throwErrors )
        {
            try
            {
                if( !File.Exists( fileName ) )
                {
                    TraceQueue.Trace( "Unable to deserialize, specified file does not exist: " + fileName, TracingLevel.Warning );
                    if( throwErrors )
                        throw new FileNotFoundException( "Specified file does not exist", fileName );

                    return false;
                }


                // FileShare.Read lets other readers open the file at the same time.
                using( FileStream configFile = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.Read ) )
                {
                    // Unreadable XML throws here and returns false; a member that fails to read
                    // is still skipped unless throwErrors is set.
                    if( configFile.Length > 0 )
                    {
                        XmlDocument GraphDoc = new XmlDocument();
                        GraphDoc.XmlResolver = null;
                        GraphDoc.Load( configFile );
                        XmlSerializationUtility.ReadInstance( new DeserializerState(), GraphDoc.DocumentElement, obj, throwErrors );
                    }
                }

                return true;
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception Deserialzing " + fileName + ": " + ex.Message );

                if( throwErrors )
                    throw ex;

                return false;
            }
        }


        public static void Serialize( string fileName, Type type, object obj )
        {
            Serialize( fileName, type, obj, false );
        }


        public static bool Serialize( string fileName, Type type, object obj, bool throwErrors )
        {
            // The demand covers full access to the target path and runs before any temp file is
            // created.
            var perm = new FileIOPermission( FileIOPermissionAccess.AllAccess, fileName );
            try { perm.Demand(); }
            catch( SecurityException )
            {
                TraceQueue.Trace( "Unable to obtain required permission to write file: " + fileName, TracingLevel.Warning );
                if( throwErrors )
                    throw;

                return false;
            }


            RegularXmlSerializer writer = null;
            // GetTempFileName creates an empty file. It is removed so the XmlTextWriter starts
            // with a fresh path.
            string tempFile = Path.GetTempFileName();
            if( File.Exists( tempFile ) )
                File.Delete( tempFile );

            try
            {
                writer = new RegularXmlSerializer( type, throwErrors );
                using( XmlTextWriter xmlWriter = new XmlTextWriter( tempFile, Encoding.UTF8 ) )
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    xmlWriter.Indentation = 3;
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement( type.Name );
                    xmlWriter.WriteAttributeString( "version", type.Assembly.GetName().Version.ToString( 2 ) );

                    // The utility writes the object's content inside the wrapper element opened
                    // above.
                    writer.Serialize( xmlWriter, obj );

                    xmlWriter.WriteFullEndElement();
                    xmlWriter.WriteEndDocument();
                    xmlWriter.Flush();
                }


                //  Only on valid serialization do we modify the original file
                if( File.Exists( fileName ) )
                    File.SetAttributes( fileName, FileAttributes.Normal );

                string dir = Path.GetDirectoryName( fileName );
                // Parent directories of the target are created only when a directory part is
                // present and missing.
                if( !string.IsNullOrEmpty( dir ) && !Directory.Exists( dir ) )
                    Directory.CreateDirectory(dir);

                // The copy overwrites the target. Its attributes were reset to Normal just before,
                // so a read-only target does not stop the copy.
                File.Copy( tempFile, fileName, true );


                return true;
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception serializing data: " + ex.Message, TracingLevel.Error );
                if( throwErrors )
                    throw;

                return false;
            }
            finally
            {
                // Runs on success and failure alike, so the temporary file never outlives the
                // call.
                if( File.Exists( tempFile ) )
                    File.Delete( tempFile );
            }
        }
    }
}
