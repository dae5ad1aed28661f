// DBHelper 的连接是静态的，测试依次执行
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
