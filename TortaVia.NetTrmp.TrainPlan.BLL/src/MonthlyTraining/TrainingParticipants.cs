/*
 * Provides static create, read, update, delete and search operations for training participant
 * records, all forwarded to one data access object. GetModel and GetPeopleModel each run Search
 * with a few filters set and return the first row or null. GetModelByCache puts the GetModel
 * result in the in-process cache, keyed by ParticipantsId alone.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining
{
    public static class TrainingParticipants
    {
        /// <summary>
        /// The data access object is created once, on first use of the class, and is shared by all
        /// members.
        /// </summary>
        private static readonly ITrainingParticipants dal = DataAccess.CreatDalInstace<ITrainingParticipants>();
        //是否存在 TrainingParticipants
        public static bool Exists(string customerToken, Guid ParticipantsId, Guid? ProjId = null, int? Source = null)
        {
            // ProjId and Source, when given, narrow the existence check beyond ParticipantsId.
            return dal.Exists(customerToken, ParticipantsId, ProjId, Source);
        }
        //添加 TrainingParticipants
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants model)
        {
           return dal.Add(customerToken, model);
        }
        //更新 TrainingParticipants
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants model)
        {
            return dal.Update(customerToken, model);
        }

        //s删除 TrainingParticipants
        public static  bool Delete(string customerToken, Guid ParticipantsId, Guid? ProjId = null, int? Source = null)
        {
            return dal.Delete(customerToken, ParticipantsId, ProjId, Source);
        }
        //得到 TrainingParticipants 对象实体  
        public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants GetModel(string customerToken, Guid ParticipantsId, Guid? ProjId = null, int? Source = null)
        {
            // ParticipantsId is the first filter, and ProjId and Source fill the ninth and tenth
            // slots. All other filters are null. If more than one row matches, only the first is
            // returned.
            List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants> TrainingParticipantss = Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants>(customerToken, new Guid?(ParticipantsId), null, null, null, null, null, null, ProjId, Source, null, null, null, null, null, null);
            if (TrainingParticipantss.Count > 0)
                return TrainingParticipantss[0];
            else
                return null;
        }
        //得到 TrainingParticipants对象实体，缓存使用  
        public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants GetModelByCache(string customerToken, Guid ParticipantsId, Guid? ProjId = null, int? Source = null)
        {

            // ProjId and Source are not part of the key, so a record cached under one Source is
            // returned for a call with another. Null results are not stored, so a missing record
            // queries again each time.
            string CacheKey = "TrainingParticipantsModel-" + ParticipantsId;
            TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants model = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants;
            if (model == null)
            {
                model = GetModel(customerToken, ParticipantsId, ProjId, Source);
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, model);
            }
            return model;
        }

        //Search TrainingParticipants 数据集。 
        public static List<T> Search<T>(string customerToken, Guid? ParticipantsId = null, string StudentId = null, string StudentName = null, string Company = null, 
            string CompanyName = null, DateTime? TrainingTime = null, decimal? Score = null, Guid? ProjId = null, int? Source = null, string Creator = null, DateTime? AddTime = null, 
            string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null,PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants, new()
        {
            // Values are passed by position, so the order must match the data access Search
            // signature exactly.
            return dal.Search<T>(customerToken, ParticipantsId, StudentId, StudentName, Company, CompanyName, TrainingTime, Score, ProjId, Source, Creator, AddTime, UpdatePerson , UpdateTime, DelSign ,pageInfo);
        }
        /// <summary>
        /// 根据人员id获取model
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="StudentId"></param>
        /// <param name="ProjId"></param>
        /// <param name="DelSign"></param>
        /// <param name="Source">为（-1）则查询所有人员，为（0）只查询计划人员</param>
        /// <returns></returns>
        public static TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants GetPeopleModel(string customerToken, string StudentId = null, Guid? ProjId = null, int? DelSign = null, int? Source = null)
        {
            // When a student appears more than once for a project, only the first row the data
            // access layer returns is used.
            List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants> peoples = Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants>(customerToken, null,StudentId, null, null, null, null,null, ProjId,Source, null, null, null, null, DelSign, null);
            if (peoples.Count > 0)
                return peoples[0];
            else
                return null;
        }
    }
}
