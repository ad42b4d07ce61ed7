/*
 * Generic SqlSugar repository for any entity with an int Id. Every public method first calls
 * GetInstance, which builds a new client from DbClient and runs code-first table setup for
 * TEntity. Each method then issues one query, insert, update or delete and returns a list, an
 * entity, an identity, an affected-row count or a flag. No client or state is kept between calls,
 * so no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SqlSugar;

namespace Sqlite.Db
{
    public class RepositoryService<TEntity> : IRepositoryService<TEntity> where TEntity : class, Model.IBaseModel, new()
    {
        private SqlSugarClient GetInstance()
        {
            var dbClient = new DbClient();
            var client = dbClient.GetInstance();
            // Creates the entity's table from its mapping when missing, so callers never need a
            // separate setup step; this runs on every operation.
            client.CodeFirst.InitTables<TEntity>();
            return client;
        }

        /// <summary>
        /// 获取全部数据
        /// </summary>
        /// <returns>list列表</returns>
        public List<TEntity> GetList()
        {
            var dbClient = GetInstance();
            return dbClient.Queryable<TEntity>().ToList();
        }
        
        /// <summary> 
        /// 获取指定类型的列表
        /// </summary> 
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>list列表</returns>
        public List<TEntity> GetList(Expression<Func<TEntity, bool>> whereExp)
        {
            SqlSugarClient dbClient = GetInstance();
            return dbClient.Queryable<TEntity>().Where(whereExp).ToList(); 
        }

        /// <summary>
        /// 获取指定对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>泛型实体</returns>
        public TEntity GetModel(int id)
        {
            SqlSugarClient dbClient = GetInstance();
            // Compares the Id property directly and returns null when no row matches.
            return dbClient.Queryable<TEntity>().Where(it => it.Id == id).First();
        }

        /// <summary>
        /// 通过主键获取指定对象
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>泛型实体</returns>
        public TEntity GetModelByKey(int id)
        {
            SqlSugarClient dbClient = GetInstance();
            // InSingle looks up by the column the mapping marks as primary key, not by the Id
            // property as such.
            return dbClient.Queryable<TEntity>().InSingle(id);
        }
        
        /// <summary>
        /// 新增实体
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <param name="ignoreId">是否忽略Id</param>
        /// <returns>主键id</returns>
        public int AddModel(TEntity model, bool ignoreId = true)
        {
            var dbClient = GetInstance();

            // With the default true, Id is left out of the INSERT, so the stored key comes from
            // the database rather than the model's unset value of 0.
            if (ignoreId)
            {
                return dbClient.Insertable(model).IgnoreColumns(new[] {"Id"}).ExecuteReturnIdentity();
            }

            // Inserts Id as given, so two new models both left at Id 0 would collide on a
            // primary-key column.
            return dbClient.Insertable(model).ExecuteReturnIdentity();
        }
        
        /// <summary>
        /// 通过id删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>影响行</returns>
        public int DelById(int id)
        {
            SqlSugarClient dbClient = GetInstance();
            // Deletes by primary-key value and returns 0 when no such row exists.
            return dbClient.Deleteable<TEntity>(id).ExecuteCommand();
        }

        /// <summary>
        /// 通过id删除
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>影响行</returns>
        public int DelById(long id)
        {
            SqlSugarClient dbClient = GetInstance();
            return dbClient.Deleteable<TEntity>(id).ExecuteCommand();
        }

        /// <summary>
        /// 依据条件删除
        /// </summary>
        /// <param name="whereExp">踢出表达式树</param>
        /// <returns>影响行</returns>
        public int Del(Expression<Func<TEntity, bool>> whereExp)
        {
            SqlSugarClient dbClient = GetInstance();
            // Removes every row matching the expression and returns how many were removed.
            return dbClient.Deleteable<TEntity>(whereExp).ExecuteCommand();
        }

        /// <summary>
        /// 清空表
        /// </summary>
        public int DelAll()
        {
            var dbClient = GetInstance();
            // With no condition every row is deleted, but the table itself is kept.
            return dbClient.Deleteable<TEntity>().ExecuteCommand();
        }

        /// <summary>
        /// 改
        /// </summary>
        /// <param name="model">实体对象</param>
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>影响行数</returns>
        public int UpdateModel(TEntity model, Expression<Func<TEntity, bool>> whereExp)
        {
            SqlSugarClient dbClient = GetInstance();
            // Writes all mapped columns from model to the rows chosen by whereExp; the model's own
            // Id does not choose the rows.
            return dbClient.Updateable(model).Where(whereExp).ExecuteCommand();
        }
        
        /// <summary>
        /// 更新指定列
        /// </summary>
        /// <param name="columns">实体对象</param>
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>影响行数</returns>
        public int UpdateModel(Expression<Func<TEntity, bool>> columns, Expression<Func<TEntity, bool>> whereExp)
        {
            SqlSugarClient dbClient = GetInstance();
            // An equality expression becomes an assignment, e.g. it => it.Enable == true sets
            // Enable to true on each matched row.
            return dbClient.Updateable<TEntity>().SetColumns(columns).Where(whereExp).ExecuteCommand();
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="id">主键</param>
        /// <returns>影响行数</returns>
        public bool IsExist(int id)
        {
            SqlSugarClient dbClient = GetInstance();
            // Returns true when at least one row has this Id, not a row count.
            return dbClient.Queryable<TEntity>().Any(it => it.Id == id);
        }
        
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="whereExp">条件表达式树</param>
        /// <returns>影响行数</returns>
        public bool IsExist(Expression<Func<TEntity, bool>> whereExp)
        {
            SqlSugarClient dbClient = GetInstance();
            return dbClient.Queryable<TEntity>().Any(whereExp);
        }
        
        /// <summary>
        /// 通过sql语句获取实体集合
        /// </summary>
        /// <param name="sqlStr">sql语句</param>
        /// <returns>泛型实体集合</returns>
        protected List<TEntity> GetListBySql(string sqlStr) 
        {
            SqlSugarClient dbClient = GetInstance();
            // The SQL text is run as given and its result columns are mapped to TEntity by name;
            // subclasses are its only callers.
            return dbClient.SqlQueryable<TEntity>(sqlStr).ToList();
        }
    }
}
