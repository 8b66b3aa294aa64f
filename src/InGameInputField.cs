/*
 * Binds one InputField to the tuning value named by its GameObject's name in InGameModifyValues.
 * Each enable shows the current value, and SetData writes the text back only if it parses as a
 * number.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
public class InGameInputField : MonoBehaviour
{
    private bool IsInit;
    private InGameModifyValues IGMV;
    private InputField field;

    private void OnEnable()
    {
        if(!IsInit)
        {
            Init();
        }
        GetData();
    }
    private void Init()
    {
        field = gameObject.GetComponent<InputField>();
        IGMV = GameObject.Find("Modify").GetComponent<InGameModifyValues>();
        IsInit = true;
    }
    public void SetData()
    {
        double value;
        if (double.TryParse(field.text, out value))
            IGMV.SetData(gameObject.name, (float)value);
    }
    public void GetData()
    {
        float temp = IGMV.GetData(gameObject.name);
        field.text = temp.ToString();
        // Names under four characters match no NameList entry, so they address burning-time cells;
        // a cell holding zero locks its field.
        if (gameObject.name.Length < 4)
        {
            if (temp == 0)
                field.interactable = false;
            else
                field.interactable = true;
        }
    }
}
