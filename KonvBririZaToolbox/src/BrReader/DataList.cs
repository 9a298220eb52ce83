/*
 * Collection of DataItem entries carrying a class name, a name, a memory stream and text.
 */
using System.Collections.Generic;
using System.IO;

namespace KonvBririZaToolbox.BrReader
{
    public class DataList : List<DataItem>
    {
        public string ClassName { get; set; }
        public string Name { get; set; }
        public MemoryStream Stream { get; set; }

        public string StringData { get; set; }
        

    }
}
