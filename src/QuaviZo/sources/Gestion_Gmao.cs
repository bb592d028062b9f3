/*
 * Holds a list definition (RensListeDef) with its entries (RensListe). Both classes raise
 * PropertyChanged when a value is set through a property, so bound controls refresh.
 * ChampsComparer orders IDRensItem objects by their field order. The XmlIgnore attributes make
 * XmlSerializer write the public underscore fields, so each value is written once. Assigning those
 * fields directly raises no change event. ifExist finds entries by name, and ChampsComparer can be
 * passed to sorting calls such as List.Sort.
 */
using System.Windows.Forms;
using System;

using System.Collections;
using System.Collections.Generic;

using System.Data.SqlServerCe;





using System.Xml;




using Microsoft.Identity.Client;
using System.Net.Http.Headers;


using System.Reflection;
using System.Security.Principal;
using System.Linq;




using System.Net.Http;

using System.Security;

using Newtonsoft.Json;


namespace QuaviZo.sources
{
  [System.Reflection.Obfuscation(Exclude = true)]
  public class RensListeDef : System.ComponentModel.INotifyPropertyChanged
  {
    public int _compteurLRD;   
    public int _categorie;
    public int _type;
    public int _classement;
    public string _designation;
    public int _defaultValue;
    /// <summary>
    /// These are the serialized entries. The m_RensListe property notifies only when the whole list
    /// is replaced, not when items are added or removed.
    /// </summary>
    public List<RensListe> _m_RensListe;
    [System.Xml.Serialization.XmlIgnore]
    public List<RensListe> m_RensListe
    {
      get { return _m_RensListe; }
      set
      {
        _m_RensListe = value;
        OnPropertyChanged("m_RensListe");
      }
    }
    [System.Xml.Serialization.XmlIgnore]
    public int categorie
    {
      get { return _categorie; }
      set
      {
        _categorie = value;
        OnPropertyChanged("categorie");
      }
    }
    [System.Xml.Serialization.XmlIgnore]
    public int defaultValue
    {
      get { return _defaultValue; }
      set
      {
        _defaultValue = value;
        OnPropertyChanged("defaultValue");
      }
    }
    [System.Xml.Serialization.XmlIgnore]
    public int type
    {
      get { return _type; }
      set
      {
        _type = value;
        OnPropertyChanged("type");
      }
    }
    [System.Xml.Serialization.XmlIgnore]
    public int classement
    {
      get { return _classement; }
      set
      {
        _classement = value;
        OnPropertyChanged("classement");
      }
    }
    [System.Xml.Serialization.XmlIgnore]
    public string designation
    {
      get { return _designation; }
      set
      {
        _designation = value;
        OnPropertyChanged("designation");
      }
    }
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Does nothing when no handler is attached; propertyName must match the property so bindings
    /// pick it up.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
    /// <summary>
    /// Excluded from XML, so its content is lost in a serialize and reload round trip.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public List<RensListe> removeRensListe = new List<RensListe>();
    /// <summary>
    /// Fields are set directly, so construction fires no PropertyChanged; the entry list starts
    /// empty rather than null.
    /// </summary>
    public RensListeDef()
    {
      _compteurLRD = 0;
      _categorie = 0;
      _type = 0;
      _classement = 0;
     _designation = ""; 
      _defaultValue = 0;
      _m_RensListe = new List<RensListe>();
    }

    /// <summary>
    /// Returns the first entry whose _Nom equals name ignoring case, so "abc" matches "ABC".
    /// Returns null when the list is null, empty or has no match, so callers must check for null.
    /// </summary>
    public RensListe ifExist(string name)
    {
      RensListe rensL = null;
      if (this._m_RensListe == null || _m_RensListe.Count == 0) return rensL;
      rensL =  this._m_RensListe.FirstOrDefault(cus => string.Equals(cus._Nom, name, StringComparison.OrdinalIgnoreCase));
      return rensL;
    }
  }
  [System.Reflection.Obfuscation(Exclude = true)]
  public class RensListe :  System.ComponentModel.INotifyPropertyChanged
  {
    public int _compteur;
    /// <summary>
    /// _ordre and _numeroListe have no wrapping property, so changing them never raises
    /// PropertyChanged.
    /// </summary>
    public int _ordre;
    public int _numeroListe;
    public string _Nom;
    [System.Xml.Serialization.XmlIgnore]
    public int compteur
    {
      get { return _compteur; }
      set
      {
        _compteur = value;
         OnPropertyChanged("compteur");
      }
    }
    [System.Xml.Serialization.XmlIgnore]
    public string Nom
    {
      get {  return _Nom; }
      set
      {
        _Nom = value;
        OnPropertyChanged("Nom");
      }
    }
   
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    protected void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
    public RensListe()
    {
       _Nom = "";
      _compteur = 0;
      _ordre = 0;
      _numeroListe = 0;
    }
  }
  // class of IComparer :
  [System.Reflection.Obfuscation(Exclude = true)]
  public class ChampsComparer : IComparer<IDRensItem>
  {
    /// <summary>
    /// Puts null items before any non-null item, then sorts ascending by champs.ordreChamp. For x=3
    /// and y=1, Yordre&lt;Xordre returns 1, so the item with 1 comes first. Equal orders return 0,
    /// leaving their relative order to the sort.
    /// </summary>
    public int Compare(IDRensItem x, IDRensItem y)
    {
      if (x == null)
      {
        if (y == null)
          return 0;
        return -1;
      }
      if (y == null) return 1;
       
      int Xordre = x.champs.ordreChamp;
      int Yordre = y.champs.ordreChamp;
      if (Yordre > Xordre) return -1;
      if (Yordre < Xordre) return 1;
      return 0;
    }
    
  }

}
