// Stand-in for the phone's resolver of package files (System.Xml.XmlXapResolver): a relative URI
// names a file of the app's package, read from the package folder that the host sets.
using System;
using System.IO;

namespace System.Xml
{
    public class XmlXapResolver : XmlResolver
    {
        public override Uri ResolveUri(Uri baseUri, string relativeUri) { return new Uri(relativeUri, UriKind.RelativeOrAbsolute); }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            return File.OpenRead(PhoneStandIn.Package.File(absoluteUri.OriginalString));
        }
    }
}
