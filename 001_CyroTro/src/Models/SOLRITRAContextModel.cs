namespace CyroTro.Models
{
    /// <summary>
    /// What the running application shares between its pages: the logged-in user and the system
    /// and application codes.
    /// </summary>
    public class SOLRITRAContextModel : SOLRITRABaseModel
    {
        private string _User = string.Empty;
        public string User
        {
            get => _User;
            set { _User = value; OnPropertyChanged(); }
        }

        public string CodSistema { get; set; }

        public int IdAplicativo { get; set; }
    }
}
