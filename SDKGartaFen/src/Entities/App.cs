/*
 * Plain record of an application release: version and description text, an integer type code, a
 * date kept as a string, a mandatory-update flag and a path, each a get/set property over a
 * private field with no checks.
 */
namespace SDKGartaFen.Entities
{
    public class App
    {
        private string _versao;
        private string _descricao;
        private int _tipo;
        private string _data;
        private bool _atualizacaoObrigatoria;
        private string _path;

        public string versao { get => _versao; set => _versao = value; }
        public string descricao { get => _descricao; set => _descricao = value; }
        public int tipo { get => _tipo; set => _tipo = value; }
        public string data { get => _data; set => _data = value; }
        public bool atualizacaoObrigatoria { get => _atualizacaoObrigatoria; set => _atualizacaoObrigatoria = value; }
        public string path { get => _path; set => _path = value; }

    }


}
