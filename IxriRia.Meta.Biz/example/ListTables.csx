// Example (a script for Mono's csharp): logs in to the server through SSO as the metadata designer does,
// then lists the tables of a schema through the repository type's BizObject. Settings from the environment:
// META_URL (the server's query servlet), META_USER, META_DBMS (a connection code) and META_SCHEMA.
using System.Data;
using IxriRia.Meta.Base;
using IxriRia.Meta.Biz;

BaseGlobal global = new BaseGlobal("en");
global.initCore();
if (!new SSO(global).Login(new[] { "-s", Environment.GetEnvironmentVariable("META_URL"), "-u", Environment.GetEnvironmentVariable("META_USER") }))
{
    Console.WriteLine("Login failed: " + global.CoreConnection.GetLastError().ErrorMessage);
    Environment.Exit(1);
}
string schema = Environment.GetEnvironmentVariable("META_SCHEMA");
BizObject biz = BizFactory.GetBizObject(global);
CoreBatchExecuter batch = new CoreBatchExecuter(global);
batch.BeginTrans();
ReturnPacket tables = biz.getPhysicalTableList(global, Environment.GetEnvironmentVariable("META_DBMS"), schema, schema, schema, "TABLE", "", true);
batch.Execute(tables, true);
batch.EndTrans();
Console.WriteLine(string.IsNullOrEmpty(tables.ErrorMessage)
    ? string.Join(Environment.NewLine, tables.ReturnDataTable.Rows.Cast<DataRow>().Select(row => row["TABLE_NAME"]))
    : tables.ErrorMessage);
Environment.Exit(0);
