namespace Zenriria.Lib.ValueObjects.Capturas
{
    /// <summary>
    /// Answer of one capture screen: the value typed or picked, or a cancelled capture.
    /// </summary>
    public class Captura
    {
        public bool CapturaCancelada { get; set; }
        public string Valor { get; set; }
    }
}
