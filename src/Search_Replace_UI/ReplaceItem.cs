using System;

namespace Search_Replace_UI
{
    public class CheckOption
    {
        public string Search { get; set; }
        public string Replace { get; set; }
    }

    /// <summary>
    /// A footage item found by a check: its path now and the path a replace gives it.
    /// </summary>
    public class ReplaceItem
    {
        public Int32 ID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string NewPath { get; set; }

        public override string ToString()
        {
            return Name + ": " + Path + " -> " + NewPath;
        }
    }
}
