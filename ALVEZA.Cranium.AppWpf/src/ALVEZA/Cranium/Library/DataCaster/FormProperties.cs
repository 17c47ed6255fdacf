namespace ALVEZA.Cranium.Library.DataCaster
{
    /// <summary>
    /// The splash form's look, from the startup configuration's formProperties claim.
    /// </summary>
    public class FormProperties
    {
        public string BackColor { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
