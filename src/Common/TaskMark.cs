/*
 * Defines two enums: one names a task's kind, the other names the state or error a task reports,
 * so callers can branch on specific values.
 */
namespace StoreMan.Common
{
    //TaskMark   枚举值通过这两个值来判断任务的种类，并由此进行相应的选择
    public enum TaskMark
    {
        获取,
        验证,
        接口数据,
        本地验证
    }
    //TaskErrorStatic枚举值用于判断一个任务返回的错误信息，
    //通过信息可以直观的了解到任务的具体错误，而不是统一的类型
    public enum TaskErrorStatic
    {
        未启用,
        加载中,
        待验证,
        验证中,
        验证成功,
        失败,
        错误,
        验证失败

    }
}
