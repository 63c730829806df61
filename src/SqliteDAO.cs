using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;


public class SqliteDAO
{
    private const string DB_NAME = "galretro";
    private const string DB_TEMP_NAME = "galretrogalretro";

    private const int SQLITE_OK = 0;
    private const int SQLITE_ERROR = 1;
    private const int SQLITE_INTERNAL = 2;
    private const int SQLITE_ROW = 100;
    private const int SQLITE_DONE = 101;
    private const int SQLITE_INTEGER = 1;
    private const int SQLITE_FLOAT = 2;
    private const int SQLITE_TEXT = 3;
    private const int SQLITE_BLOB = 4;
    private const int SQLITE_NULL = 5;

    private const string DB_AES_FLAG = "galretro";
    private static readonly IntPtr SQLITE_TRANSIENT = new IntPtr(-1);


    //sqliteセットアップ
    #if UNITY_IOS && !UNITY_EDITOR
    [DllImport("__Internal", EntryPoint="sqlite3_open")]
    private static extern int sqlite3_open(string filename, out IntPtr db);

    [DllImport("__Internal", EntryPoint="sqlite3_close")]
    private static extern int sqlite3_close(IntPtr db);

    [DllImport("__Internal", EntryPoint="sqlite3_prepare_v2")]
    private static extern int sqlite3_prepare_v2(IntPtr db, string zSql, int nByte, out IntPtr ppStmpt,IntPtr pzTail);

    [DllImport("__Internal", EntryPoint="sqlite3_step")]
    private static extern int sqlite3_step(IntPtr stmHandle);

    [DllImport("__Internal", EntryPoint="sqlite3_finalize")]
    private static extern int sqlite3_finalize(IntPtr stmHandle);
	
    [DllImport("__Internal", EntryPoint="sqlite3_reset")]
    private static extern IntPtr sqlite3_reset(IntPtr stmHandle);

    [DllImport("__Internal", EntryPoint="sqlite3_errmsg")]
    private static extern IntPtr sqlite3_errmsg(IntPtr db);

    [DllImport("__Internal", EntryPoint="sqlite3_column_count")]
    private static extern int sqlite3_column_count(IntPtr stmHandle);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_name")]
    private static extern IntPtr sqlite3_column_name(IntPtr stmHandle,int iCol);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_type")]
    private static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_int")]
    private static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_text")]
    private static extern IntPtr sqlite3_column_text(IntPtr stmHandle,int iCol);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_double")]
    private static extern Double sqlite3_column_double(IntPtr stmHandle, int iCol);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_blob")]
    private static extern IntPtr sqlite3_column_blob(IntPtr stmHandle, int iCol);
	
	[DllImport("__Internal", EntryPoint="sqlite3_column_bytes")]
    private static extern int sqlite3_column_bytes(IntPtr stmHandle, int iCol);

	[DllImport("__Internal", EntryPoint="sqlite3_bind_int")]
    private static extern int sqlite3_bind_int(IntPtr stmHandle, int iParam, int value);

	[DllImport("__Internal", EntryPoint="sqlite3_bind_double")]
    private static extern int sqlite3_bind_double(IntPtr stmHandle, int iParam, double value);

	[DllImport("__Internal", EntryPoint="sqlite3_bind_text")]
    private static extern int sqlite3_bind_text(IntPtr stmHandle, int iParam, byte[] value, int nByte, IntPtr destructor);
	
#else
    [DllImport ("sqlite3", EntryPoint="sqlite3_open")]
    private static extern int sqlite3_open(string filename, out IntPtr db );

    [DllImport ("sqlite3", EntryPoint="sqlite3_close")]
    private static extern int sqlite3_close(IntPtr db);

    [DllImport ("sqlite3", EntryPoint="sqlite3_prepare_v2")]
    private static extern int sqlite3_prepare_v2(IntPtr db, string zSql, int nByte, out IntPtr ppStmpt,IntPtr pzTail);

    [DllImport ("sqlite3", EntryPoint="sqlite3_step")]
    private static extern int sqlite3_step(IntPtr stmHandle);

    [DllImport ("sqlite3", EntryPoint="sqlite3_finalize")]
    private static extern int sqlite3_finalize(IntPtr stmHandle);
	
    [DllImport ("sqlite3", EntryPoint="sqlite3_reset")]
    private static extern IntPtr sqlite3_reset(IntPtr stmHandle);
	
	[DllImport ("sqlite3", EntryPoint="sqlite3_errmsg")]
    private static extern IntPtr sqlite3_errmsg(IntPtr db);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_count")]
    private static extern int sqlite3_column_count(IntPtr stmHandle);
	
	[DllImport ("sqlite3", EntryPoint="sqlite3_column_name")]
    private static extern IntPtr sqlite3_column_name(IntPtr stmHandle,int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_type")]
    private static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_int")]
    private static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_text")]
    private static extern IntPtr sqlite3_column_text(IntPtr stmHandle,int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_double")]
    private static extern Double sqlite3_column_double(IntPtr stmHandle, int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_blob")]
    private static extern IntPtr sqlite3_column_blob(IntPtr stmHandle, int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_column_bytes")]
    private static extern int sqlite3_column_bytes(IntPtr stmHandle, int iCol);

    [DllImport ("sqlite3", EntryPoint="sqlite3_bind_int")]
    private static extern int sqlite3_bind_int(IntPtr stmHandle, int iParam, int value);

    [DllImport ("sqlite3", EntryPoint="sqlite3_bind_double")]
    private static extern int sqlite3_bind_double(IntPtr stmHandle, int iParam, double value);

    [DllImport ("sqlite3", EntryPoint="sqlite3_bind_text")]
    private static extern int sqlite3_bind_text(IntPtr stmHandle, int iParam, byte[] value, int nByte, IntPtr destructor);
	#endif

    //enc/dec
    private bool encryptFlag_ = true; //これを変更できれば変わる
    private static bool aesFlag_ = true;
    private static string dbPath_ = Path.Combine(Application.persistentDataPath, DB_NAME);

    //全体のvar
    private IntPtr database_;
    private static string dbTempPath_;

    protected virtual String TableName { get; set; }

    protected ArrayList field_;

    protected ArrayList type_;

    public void Test()
    {
        TableName = "test";
        ArrayList name = new ArrayList(new string[] { "id", "name" });
        ArrayList type = new ArrayList(new string[] { "INTEGER PRIMARY KEY NOT NULL", "TEXT NOT NULL" });

        CreateTable(name, type);

        ArrayList row = new ArrayList();
        ArrayList wholeData = new ArrayList();
        row.Add(3);
        row.Add("hogename");
        wholeData.Add(row);
        InsertParseData(wholeData);
    }

    public string GetDBPath()
    {
        return dbPath_;
    }

    //暗号化
    public static void SetEncryptFlag(bool encryptFlag)
    {
        
        encryptFlag = false;
        
        aesFlag_ = encryptFlag;
        if (encryptFlag) SQLiteEncrypt();
        else SQLiteDecrypt();
    }

    private static void SQLiteEncrypt()
    {
        if (PlayerPrefs.GetInt(DB_NAME) == 1 || !File.Exists(dbPath_))
            return;

        AesCryptography aes = new AesCryptography();

        byte[] DBFileBinary = File.ReadAllBytes(dbPath_);

        byte[] encrypted = aes.Encrypt(DBFileBinary);

        File.WriteAllBytes(dbPath_, encrypted);

        PlayerPrefs.SetInt(DB_NAME, 1);

        Debug.Log("encrypt");
        
    }

    private static void SQLiteDecrypt()
    {
        if (PlayerPrefs.GetInt(DB_NAME) == 0)
            return;

        AesCryptography aes = new AesCryptography();

        if (File.Exists(dbPath_)) {

            byte[] encryptedDbBinary = File.ReadAllBytes(dbPath_);

            byte[] decrypted = aes.Decrypt(encryptedDbBinary);

            File.WriteAllBytes(dbPath_, decrypted);

            PlayerPrefs.SetInt(DB_NAME, 0);
        }

    }

    //sqliteオープン
    public int SQLiteOpen()
    {
        if (!encryptFlag_) return sqlite3_open(dbPath_, out database_);

        if (File.Exists(dbPath_)) SQLiteDecrypt();
        else PlayerPrefs.SetInt(DB_NAME, 0);

        return sqlite3_open(dbPath_, out database_);
    }

    //sqliteクローズ
    public void SQLiteClose(bool deleteFlag = true)
    {
        sqlite3_close(database_);

        if (!aesFlag_) return;
        SQLiteEncrypt();
    }

 

    #region sql文系統
    public int CreateTable(ArrayList field, ArrayList type) //初回だけ
    {
        DropTable();
        //テーブル名・属性設定
        this.type_ = type;
        this.field_ = field;

        //アクセスアラート
        int ret = SQLiteOpen();
        if (ret != SQLITE_OK)
        {
            Debug.Log("cannot open sqlite.");
            return ret;
        }

        //テーブル作成処理
        if (!IsExistTable())
        {
            string str = "CREATE TABLE " + TableName + " ( " + field[0] + " " + type[0];
            for (int i = 1; i < field.Count; i++)
            {
                if (string.IsNullOrEmpty(field[i].ToString()) && string.IsNullOrEmpty(type[i].ToString()))
                {
                    continue;
                }
                string str2 = ", " + field[i] + " " + type[i];
                str += str2;
            }
            str += ");";

            IntPtr stmHandle = Prepare(str);
            if (sqlite3_step(stmHandle) != SQLITE_DONE)
            {
                Debug.Log("Could not execute SQL statement.");
            }
            Finalize(stmHandle);
           
        }
        SQLiteClose(false);

        return ret;
    }

    public int CreateTable()
    {
        //アクセスアラート
        int ret = SQLiteOpen();
        if (ret != SQLITE_OK)
        {
            Debug.Log("cannot open sqlite.");
            return ret;
        }

        //テーブル作成処理
        if (!IsExistTable())
        {
            string str = "CREATE TABLE " + TableName + " ( " + field_[0] + " " + type_[0];
            for (int i = 1; i < field_.Count; i++)
            {
                if (string.IsNullOrEmpty(field_[i].ToString()) && string.IsNullOrEmpty(type_[i].ToString()))
                {
                    continue;
                }
                string str2 = ", " + field_[i] + " " + type_[i];
                str += str2;
            }
            str += ");";

            IntPtr stmHandle = Prepare(str);
            if (sqlite3_step(stmHandle) != SQLITE_DONE)
            {
                Debug.Log("Could not execute SQL statement.");
            }
            Finalize(stmHandle);
        }
        SQLiteClose(false);

        return ret;
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
    }


    //指定テーブル有無判定
    private bool IsExistTable()
    {
        IntPtr stmHandle;
        int ret;
        bool flag = false;
        string sql = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name= '"+TableName+"';";
        ret = sqlite3_prepare_v2(database_, sql, -1, out stmHandle , IntPtr.Zero);
        if (ret == SQLITE_OK)
        {
            while (sqlite3_step(stmHandle) == SQLITE_ROW)
            {
                int count = sqlite3_column_int(stmHandle, 0);
                flag = 0 < count;
                break;
            }
        }
        sqlite3_reset(stmHandle);
        sqlite3_finalize(stmHandle);
        return flag;
    }

    //クエリ実行可能状態にする
    private IntPtr Prepare(string query)// 準備段階
    {
        IntPtr stmHandle;

        if (sqlite3_prepare_v2(database_, query, -1,out stmHandle, IntPtr.Zero) != SQLITE_OK)
        {
            IntPtr errMsg = sqlite3_errmsg(database_);
            Debug.Log(Marshal.PtrToStringAnsi(errMsg));
        }
        return stmHandle;
    }

    //値のバインド（?の順に1から）
    private void Bind(IntPtr stmHandle, object[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] is int)
            {
                sqlite3_bind_int(stmHandle, i + 1, (int)values[i]);
            }
            else if (values[i] is double)
            {
                sqlite3_bind_double(stmHandle, i + 1, (double)values[i]);
            }
            else
            {
                byte[] text = System.Text.Encoding.UTF8.GetBytes(values[i].ToString());
                sqlite3_bind_text(stmHandle, i + 1, text, text.Length, SQLITE_TRANSIENT);
            }
        }
    }

    //初期データ登録（初回のみ）
    public int InsertParseData(ArrayList initDatas)
    {
        if (SQLiteOpen() != SQLITE_OK)
        {
            return 1;
        }

        string arrayVal = string.Empty;
        for (int i = 0; i < initDatas.Count; ++i)
        {
            ArrayList row = (ArrayList)initDatas[i];

            for (int j = 0; j < row.Count; ++j)
            {
                if (string.IsNullOrEmpty(type_[j].ToString()))
                {
                    continue;
                }
                if (j == 0)
                {
                    arrayVal = arrayVal + "(";
                }
                else
                {
                    arrayVal = arrayVal + ",";
                }

                if (type_[j].ToString().Contains("TEXT"))
                {
                    arrayVal = arrayVal + "'" + row[j].ToString().Replace("'", "''") + "'";
                }
                else
                {
                    arrayVal += row[j].ToString();
                }
            }
            arrayVal +=")";
            if (i != initDatas.Count -1)
            {
                arrayVal += ",";
            }
        }


        string query = string.Format("insert into {0} values {1};", TableName, arrayVal);
        

        int ret = 0;
        IntPtr stmHandle = Prepare(query);
        if (sqlite3_step(stmHandle) != SQLITE_DONE)
        {
            Debug.Log("Could not execute SQL statement.");
            ret = 1;
        }

        Finalize(stmHandle);

        SQLiteClose(false);
        return ret;
    }

    //ステートメント実行
    private int ExecSQL(IntPtr stmHandle)
    {
        int ret = sqlite3_step(stmHandle);
        if (ret != SQLITE_DONE)
        {
            string query = "ROLLBACK;";
            IntPtr stmHandle1 = Prepare(query);
            if (sqlite3_step(stmHandle1) != SQLITE_DONE)
            {
                Debug.Log("Could not execute SQL statement.");
            }
            Finalize(stmHandle);
            Debug.Log("SQL実行失敗 : " + ret + " ");
            return 1;
        }
        return SQLITE_DONE;
    }

    //クエリ実行
    public void ExecuteNonQuery(string query, bool dbOpenFlag = true, object[] values = null)
    {
        if (dbOpenFlag) SQLiteOpen();

        IntPtr stmHandle = Prepare(query);
        if (values != null) Bind(stmHandle, values);
        if (sqlite3_step(stmHandle) != SQLITE_DONE)
        {
            Debug.Log("Could not execute SQL statement.");
        }

        Finalize(stmHandle);

        if (dbOpenFlag) SQLiteClose();
        return;
    }

    //クエリ実行(結果を受け取る用)
    public DataTable ExecuteQuery(string query, bool dbOpenFlag = true, object[] values = null)
    {
        if (dbOpenFlag){
            if (SQLiteOpen() != SQLITE_OK)
            {
                Debug.Log("Could not open SQL.");
            }
        }

        IntPtr stmHandle = Prepare(query);
        if (values != null) Bind(stmHandle, values);

        int columnnum = sqlite3_column_count(stmHandle);
        DataTable dataTable = new DataTable();
        for (int i = 0; i < columnnum; i++)
        {
            string columnName = Marshal.PtrToStringAnsi(sqlite3_column_name(stmHandle, i));
            dataTable.Columns.Add(columnName);
        }

        while (sqlite3_step(stmHandle) == SQLITE_ROW)
        {
            object[] row = new object[columnnum];
            for (int i = 0; i < columnnum; i++)
            {
                switch (sqlite3_column_type(stmHandle, i))
                {
                    case SQLITE_INTEGER:
                        row[i] = sqlite3_column_int(stmHandle, i);
                        break;
                    case SQLITE_TEXT:
                        IntPtr ptText = sqlite3_column_text(stmHandle, i);
                        row[i] = Marshal.PtrToStringAnsi(ptText);
                        break;
                    case SQLITE_FLOAT:
                        row[i] = sqlite3_column_double(stmHandle, i);
                        break;
                    case SQLITE_BLOB:
                        IntPtr ptBlob = sqlite3_column_blob(stmHandle, i);
                        int byteSize = sqlite3_column_bytes(stmHandle, i);
                        byte[] data = new byte[byteSize];
                        Marshal.Copy(ptBlob, data, 0, byteSize);
                        row[i] = data;
                        break;
                    case SQLITE_NULL:
                        row[i] = null;
                        break;
                    default:
                        break;
                }
            }

            dataTable.AddRow(row);
        }

        Finalize(stmHandle);

        if (dbOpenFlag) SQLiteClose();
        return dataTable;
    }

    //行取得
    public DataTable GetDataBySentence(string where)
    {
        string query = string.Format("select * from {0} where {1} ;", TableName, where);
        Debug.Log(query);
        return ExecuteQuery(query);
    }

    public DataTable GetAllDBData()
    {

        string query = string.Format("select * from {0};", TableName);

        return ExecuteQuery(query);
    }

    //行数取得
    public int CountAllDBData(string colName = "id")
    {
        int num = 0;
        if (SQLiteOpen() != SQLITE_OK)
        {
            Debug.Log("Could not open SQL.");
            return -1;
        }

        if (IsExistTable())
        {
            string query = string.Format("select count({0}) from {1};", colName, TableName);
            
                IntPtr stmHandle = Prepare(query);

                if (sqlite3_step(stmHandle) == SQLITE_ROW)
                {
                    num = sqlite3_column_int(stmHandle, 0);
                }
                sqlite3_reset(stmHandle);
                Finalize(stmHandle);
            
        }
        else
        {
            Debug.Log(string.Format("not found {0}",TableName));
            num = 0;
        }

        SQLiteClose();

        return num;
    }

    public int CountDataBySentence(string where, string id = "id")
    {
        int num = 0;
        if (SQLiteOpen() != SQLITE_OK)
        {
            Debug.Log("Could not open SQL.");
            return -1;
        }
        if (IsExistTable()) {
            string query = string.Format("select count({0}) from {1} where {2};", id, TableName, where);
            IntPtr stmHandle = Prepare(query);

            if (sqlite3_step(stmHandle) == SQLITE_ROW)
            {
                num = sqlite3_column_int(stmHandle, 0);
            }
            sqlite3_reset(stmHandle);
            Finalize(stmHandle);
        }else{
            Debug.Log(string.Format("not found {0}", TableName));
            num = 0;
        }
        SQLiteClose();

        return num;
    }

    public int SumDataByColom(string colomName)
    {
        int num = 0;
        if (SQLiteOpen() != SQLITE_OK)
        {
            Debug.Log("Could not open SQL.");
            return -1;
        }
        if (IsExistTable()) {
            string query = string.Format("select sum({0}) from {1};", colomName, TableName);
            IntPtr stmHandle = Prepare(query);

            if (sqlite3_step(stmHandle) == SQLITE_ROW)
            {
                num = sqlite3_column_int(stmHandle, 0);
            }
            sqlite3_reset(stmHandle);
            Finalize(stmHandle);
        }else{
            Debug.Log(string.Format("not found {0}", TableName));
            
            num = 0;
        }
        SQLiteClose();

        return num;
    }

    public int CountDataByQuery(string query){
        int num = 0;
        if(SQLiteOpen() != SQLITE_OK){
            Debug.Log("Could not open SQL.");
            return -1;
        }
        if(IsExistTable()){
            IntPtr stmHandle = Prepare(query);
            if(sqlite3_step(stmHandle) == SQLITE_ROW){
                num = sqlite3_column_int(stmHandle,0);
            }
            sqlite3_reset(stmHandle);
            Finalize(stmHandle);
        }else{
            Debug.Log(string.Format("not found {0}",TableName));
            num = 0;
        }
        SQLiteClose();

        return num;
    }

    //クエリ実行終了処理
    private void Finalize(IntPtr stmHandle)
    {
        if (sqlite3_finalize(stmHandle) != SQLITE_OK)
        {
            Debug.Log("Could not finalize SQL statement.");
        }
    }

    public int DropTable()
    {
        if (SQLiteOpen() != SQLITE_OK)
        {
            Debug.Log("Could not open SQL.");
        }

        if (IsExistTable())
        {
            string query = string.Format("DROP TABLE {0}; ", TableName);
            IntPtr stmHandle = Prepare(query);
            if (sqlite3_step(stmHandle) != SQLITE_DONE)
            {
                Debug.Log("Could not execute SQL statement.");
            }
            Finalize(stmHandle);
        }
        else
        {
            Debug.Log(TableName + "は存在していない");
        }

        SQLiteClose(false);

        return 0;
    }
    #endregion
    public DataTable GetDataBySentence_v2(string where)
    {
        Debug.Log("v2");
        string query = string.Format("select * from {0} where {1} ;", TableName, where);
        
        return ExecuteQuery(query);
    }
}
