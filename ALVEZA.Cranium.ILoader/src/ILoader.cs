/*
 * Overloads are chosen by the argument's static type, so a Form held as object calls Load(byte[],
 * object).
 */
namespace ALVEZA.Cranium.ILoader {
    public interface ILoader {
        void Load(byte[] publicCertificate, System.Windows.Forms.Form mainForm);
        void Load(byte[] publicCertificate, object obj);
        void Load(byte[] publicCertificate, System.Windows.Window window);
    }
}
