/*
 * Adapts an IComVisibleDataObject to the Windows Forms IDataObject interface by forwarding each
 * call, with the same arguments, to the wrapped object and returning its result unchanged.
 */
using System;
using System.Windows.Forms;

namespace MailClient.UI.DataObjects;

class ComVisibleDataObjectWrapper : IDataObject
{
    /// <summary>
    /// Set only by the constructor; every member delegates to it without adding logic of its own.
    /// </summary>
    private IComVisibleDataObject innerDataObject;
    
    public ComVisibleDataObjectWrapper(IComVisibleDataObject innerDataObject)
    {
        this.innerDataObject = innerDataObject;
    }
    
    public object GetData(string format, bool autoConvert)
    {
        // autoConvert is passed straight through, so any format conversion is left to the wrapped
        // object.
        return innerDataObject.GetData(format, autoConvert);
    }

    public object GetData(string format)
    {
        return innerDataObject.GetData(format);
    }

    public object GetData(Type format)
    {
        return innerDataObject.GetData(format);
    }

    public bool GetDataPresent(string format, bool autoConvert)
    {
        return innerDataObject.GetDataPresent(format, autoConvert);
    }

    public bool GetDataPresent(string format)
    {
        return innerDataObject.GetDataPresent(format);
    }

    public bool GetDataPresent(Type format)
    {
        return innerDataObject.GetDataPresent(format);
    }

    public string[] GetFormats(bool autoConvert)
    {
        return innerDataObject.GetFormats(autoConvert);
    }

    public string[] GetFormats()
    {
        return innerDataObject.GetFormats();
    }

    public void SetData(string format, bool autoConvert, object data)
    {
        innerDataObject.SetData(format, autoConvert, data);
    }

    public void SetData(string format, object data)
    {
        innerDataObject.SetData(format, data);
    }

    public void SetData(Type format, object data)
    {
        innerDataObject.SetData(format, data);
    }

    public void SetData(object data)
    {
        innerDataObject.SetData(data);
    }
}
