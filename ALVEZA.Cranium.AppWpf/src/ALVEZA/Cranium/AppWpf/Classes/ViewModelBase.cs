/*
 * Supplies property-change notifications for bindings and keeps at most one validation message per
 * property, exposed through the data-error interface. Derived classes edit ValidationErrors
 * directly and must then call ErrorNotify themselves, because changing the dictionary raises no
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ALVEZA.Cranium.AppWpf.Classes;

public abstract class ViewModelBase : INotifyPropertyChanged, INotifyDataErrorInfo
{
    private readonly Dictionary<string, string> m_ValidationErrors = new();

    #region PropertyChanged
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

    #region INotifyDataErrorInfo
    public bool HasErrors => m_ValidationErrors.Count > 0;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    protected Dictionary<string, string> ValidationErrors => m_ValidationErrors;

    protected void ErrorNotify(string nameOf)
    {
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameOf));
    }

    /// <summary>
    /// Wraps the stored message in a one-item list; a null or empty name, or a property without an
    /// entry, yields null instead of an empty list.
    /// </summary>
    public System.Collections.IEnumerable GetErrors(string propertyName)
    {
        if (!string.IsNullOrEmpty(propertyName))
        {
            if (m_ValidationErrors.TryGetValue(propertyName, out string error))
            {
                return new List<string>() { error };
            }
        }
        return null;
    }
    #endregion

    public virtual void Load()
    {

    }
}
