using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Sqlite.Db
{
    //自定义泛型接口接口
    public interface IRepositoryService<TEntity> where TEntity : class, Model.IBaseModel, new()
    {
        //获取全部
        List<TEntity> GetList();

        //指定条件的实体集合
        List<TEntity> GetList(Expression<Func<TEntity, bool>> whereExp);

        //指定实体对象
        TEntity GetModel(int id);
        
        /// <summary>
        /// 通过主键获取指定对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>泛型实体</returns>
        TEntity GetModelByKey(int id);

        /// <summary>
        /// 新增实体
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <param name="ignoreId">是否忽略Id</param>
        /// <returns>主键id</returns>
        int AddModel(TEntity model, bool ignoreId = true);

        /// <summary>
        /// 通过id删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>影响行</returns>
        public int DelById(int id);
        
        /// <summary>
        /// 通过id删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>影响行</returns>
        public int DelById(long id);
        
        /// <summary>
        /// Deletes every row for which the expression is true and returns the count of rows
        /// removed. The expression becomes an SQL WHERE clause, so it may use only members and
        /// calls that SqlSugar can translate. A condition that is always true empties the table,
        /// the same as DelAll.
        /// </summary>
        public int Del(Expression<Func<TEntity, bool>> whereExp);

        /// <summary>
        /// 清空表
        /// </summary>
        int DelAll();

        /// <summary>
        /// 改
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>影响行数</returns>
        int UpdateModel(TEntity model, Expression<Func<TEntity, bool>> whereExp);

        /// <summary>
        /// 更新指定列
        /// </summary>
        /// <param name="columns">实体对象</param>
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>影响行数</returns>
        int UpdateModel(Expression<Func<TEntity, bool>> columns, Expression<Func<TEntity, bool>> whereExp);
        
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>影响行数</returns>
        bool IsExist(int id);

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>影响行数</returns>
        bool IsExist(Expression<Func<TEntity, bool>> whereExp);
    }
}
