/*
 * Keeps one database-access object alive across scenes. Awake destroys duplicates. The surviving
 * instance creates the params table through ParamsDAO, inserts one row, and then runs Params.Test
 * from Start. Unity runs Awake before Start, so Params is already set when Start uses it.
 */
using System.Collections;
using UnityEngine;

public class DAOSingleton : SingletonMonoBehaviour<DAOSingleton>
{
    // Sqliteアクセスクラス
    public ParamsDAO Params { get; private set; } // パラメータ用Sqliteアクセスクラス

    // シーンを跨いでも存在するように
    public void Awake()
    {
        // A second copy, such as one loaded with a new scene, removes its whole GameObject and
        // returns, so the first instance's Params stays in place.
        if (this != SingletonMonoBehaviour<DAOSingleton>.Instance)
        {
            // Sqliteアクセスはシーンを跨いでも保持したいのでここで一枚噛ませます
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        // Sqliteアクセスクラスのインスタンス化
        Params = new ParamsDAO();

        // columns and columnTypes pair up by index: id gets the integer key definition and name
        // gets the text one.
        ArrayList columns = new ArrayList{"id", "name"};
        ArrayList columnTypes = new ArrayList{"INTEGER PRIMARY KEY NOT NULL", "TEXT NOT NULL"};

        Params.CreateTable(columns, columnTypes);

        // valuesSet is a list of rows, and each row is an ArrayList of values in column order.
        ArrayList values = new ArrayList();
        ArrayList valuesSet = new ArrayList();

        values.Add(6);
        values.Add("hogename");

        valuesSet.Add(values);

        Params.InsertParseData(valuesSet);
        Debug.Log("hogehoge");
    }

    // Use this for initialization
    void Start()
    {
        Params.Test();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
