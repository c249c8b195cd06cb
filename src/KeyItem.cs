/*
 * Pairs an integer id and a display name with an optional value object, for use as list and
 * combo-box items. The factory methods build items from a flat id/name array or from an enum type
 * with optional renames, and leave Value null. The lookups scan a ComboBox's items or a list in
 * order and return the first position or item whose id or value matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Пары Ключ-Значение, определяются индексом и значением
/// </summary>
public class KeyItem
{
    public object Value { get { return value_; } }
    public int Id { get { return id_; } }

    public string Name { get { return name_; } }
    public static KeyItem[] FromArray(params object[] arr)
    {
        List<KeyItem> list = new List<KeyItem>();
        // Elements are read as (int, string) pairs and a trailing odd element is ignored; each id
        // must be a boxed int, so a boxed long throws InvalidCastException.
        for (int i = 0; i < (arr.Length -1); i += 2)
        {
            KeyItem ki = new KeyItem((int)arr[i], (string)arr[i + 1]);
            list.Add(ki);
        }
        return list.ToArray();
    }
    /// <summary>
    /// Из перечисления в список пар-значений
    /// </summary>
    /// <param name="en">тип перечисления</param>
    /// <param name="values">возможные значения (если значение задано, только по ним)</param>
    /// <param name="rename">переопределение наименования ключей (пары key,name одномерном массиве)</param>
    /// <returns></returns>
    public static List<KeyItem> FromEnum(Type en, Array values = null, params object[] rename) 
    {
        List<KeyItem> ret = new List<KeyItem>();

        Dictionary<int, string> ren = new Dictionary<int, string>();
        if (rename != null)
        {
            // Rename keys go through Convert.ToInt32, so enum members and other numeric types
            // work. A later duplicate key replaces an earlier one, and a name that is not a string
            // becomes null.
            for (int i = 0; i < (rename.Length - 1); i += 2)
            {
                ren[Convert.ToInt32(rename[i])] = rename[i + 1] as string;
            }
        }
        if (values != null)
        {
            // Passed values keep their order, duplicates included. With rename (2, "Other"), the
            // item with id 2 is named "Other" and the rest keep their enum member names.
            foreach (var val in values)
            {
                // For a passed value that is not a named member, Enum.GetName gives a null name.
                KeyItem ki = new KeyItem((int)val, ren.ContainsKey((int)val) ? ren[(int)val] : Enum.GetName(en, val));
                ret.Add(ki);
            }
        }
        else
        {
            foreach (var val in Enum.GetValues(en))
            {
                KeyItem ki = new KeyItem((int)val, ren.ContainsKey((int)val) ? ren[(int)val] : Enum.GetName(en, val));
                ret.Add(ki);
            }
        }
        return ret;
    }

    private object value_ = null;
    private string name_ = "";
    private int id_ = 0;
    /// <summary>
    /// конструктор
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    public KeyItem(uint id, string name) : this((int)id, name) { }
    public KeyItem(uint id, string name, object val) : this((int)id, name, val) { }
    public KeyItem(int id, string name) : this(id, name, null) { }       
    public KeyItem(int id, string name, object val)
    {
        id_ = id;
        name_ = name;
        value_ = val;
    }
   
    /// <summary>
    /// Получить индекс в выпадающем списке по id
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cob"></param>
    /// <returns></returns>
    public static int IndexOf(uint id, ComboBox cob)
    {
        return IndexOf((int)id,cob);
    }
    public static int IndexOf(int id, ComboBox cob)
    {
        int nRet = 0;
        // Entries that are not KeyItem are skipped but still counted, so the result is an index
        // into cob.Items; -1 means no match.
        foreach (var o in cob.Items)
        {
            KeyItem ki = o as KeyItem;
            if (ki != null && ki.id_ == id) return nRet;
            nRet ++;
        }
        return -1;
    }
    public static int IndexOfValue(object value, ComboBox cob)
    {
        int nRet = 0;
        foreach (var o in cob.Items)
        {
            KeyItem ki = o as KeyItem;
            // object.Equals compares boxed values by type and value, so a boxed int 5 does not
            // match a boxed long 5.
            if (ki != null && Equals(ki.Value, value)) return nRet;
            nRet++;
        }
        return -1;
    }
   
    /// <summary>
    /// Получить индекс в списке по id
    /// </summary>
    /// <param name="id"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    public static int IndexOf(uint id, List<KeyItem> list)
    {
        int nRet = 0;
        foreach (var ki in list)
        {
            // id_ is an int and id a uint, so both widen to long before the comparison and a
            // negative id_ never matches.
            if (ki != null && ki.id_ == id) return nRet;
            nRet++;
        }
        return -1;
    }
    public static int IndexOf(uint id, List<object> list)
    {
        return IndexOf((int)id, list);
    }
    public static int IndexOf(int id, List<object> list)
    {
        int nRet = 0;
        foreach (var o in list)
        {
            KeyItem ki = o as KeyItem;
            if (ki != null && ki.id_ == id) return nRet;
            nRet++;
        }
        return -1;
    }

    /// <summary>
    /// Получить элемент в списке по id
    /// </summary>
    /// <param name="id"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    public static KeyItem FindById(uint id, List<object> list)
    {
        return FindById((int)id, list);
    }
    public static KeyItem FindById(int id, List<KeyItem> list)
    {
        foreach(var ki in list)
        {
            // The first match in list order is returned and null entries are skipped.
            if (ki != null && ki.id_ == id) return ki;            
        }
        return null;
    }
    public static KeyItem FindById(int id, List<object> list)
    {
        foreach (var o in list)
        {
            KeyItem ki = o as KeyItem;
            if (ki != null && ki.id_ == id) return ki;
        }
        return null;
    }
   
}
