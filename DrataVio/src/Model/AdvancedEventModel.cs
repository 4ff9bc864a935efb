using System;

namespace DrataVio.Model
{
    /// <summary>
    /// An event that marks a day on the meeting calendar.
    /// </summary>
    public class AdvancedEventModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Starting { get; set; }
    }
}
