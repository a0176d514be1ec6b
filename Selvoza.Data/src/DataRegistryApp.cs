// 注册模块的名称空间：只被 using 引用，其中的类型不在源码中
namespace Selvoza.Data.DataRegistryApp
{
}
