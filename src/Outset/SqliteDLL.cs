using System;
using System.Runtime.InteropServices;

namespace Outset {
    public class SqliteDLL
    {
        public const int SQLITE_OK = 0;
        public const int SQLITE_ERROR = 1;
        public const int SQLITE_ROW = 100;
        public const int SQLITE_DONE = 101;
        public const int SQLITE_INTEGER = 1;
        public const int SQLITE_FLOAT = 2;
        public const int SQLITE_TEXT = 3;
        public const int SQLITE_BLOB = 4;
        public const int SQLITE_NULL = 5;

    #if UNITY_ANDROID
        const string SQLCIPHERDLL = "sqlcipher";
    #elif UNITY_IOS
        const string SQLCIPHERDLL = "sqlcipher";
    #else
        const string SQLCIPHERDLL = "sqlcipher";
    #endif

        // 打开
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_open(
            [MarshalAs(UnmanagedType.LPStr)] string filename,
            out IntPtr db);

        // 关闭
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_close(IntPtr db);

        // key一个数据库
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_key(IntPtr db,string key,int keyLen);

        // 预编译
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_prepare_v2(
            IntPtr db,
            [MarshalAs(UnmanagedType.LPStr)] string zSql,
            int nByte,
            out IntPtr ppStmpt,
            IntPtr pzTail);

        // 初始化一个hand用来查找
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_step(IntPtr stmHandle);

        // 结束释放一个hand
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_finalize(IntPtr stmHandle);

        // 错误的信息
        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_errmsg(IntPtr db);


        //  查询列的个数
        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_count(IntPtr stmHandle);


        // 查询一个名字颗粒
        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_column_name(IntPtr stmHandle, int iCol);



        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_column_text(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern double sqlite3_column_double(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern IntPtr sqlite3_column_blob(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_column_bytes(IntPtr stmHandle, int iCol);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_double(IntPtr stmHandle, int idx, double value);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_int(IntPtr stmHandle, int idx, int value);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_text(IntPtr stmHandle, int idx, byte[] value, int length, IntPtr callback);

        [DllImport(SQLCIPHERDLL)]
        public static extern int sqlite3_bind_blob(IntPtr stmHandle, int idx, byte[] value, int valueLen, IntPtr callback);
    }
}
