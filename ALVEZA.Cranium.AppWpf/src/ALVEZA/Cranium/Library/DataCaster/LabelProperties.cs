namespace ALVEZA.Cranium.Library.DataCaster
{
    /// <summary>
    /// The splash label's look, from the startup configuration's labelproperties claim.
    /// </summary>
    public class LabelProperties
    {
        public string ForeColor { get; set; }
        public float FontSize { get; set; }
    }
}
