/*
 * Validates teacher rows read from an import sheet and saves them as Inner records for one year.
 * CheckData loads the teacher types, qualification types, level types, this year's records and the
 * form ids for the target. It then checks each row and turns it into an Inner model: a new one
 * when the user has no record in Year, or one rebuilt by UpdateInner from the matching existing
 * record. Both kinds go into addPydetailList, and each problem is reported through ShowError.
 * SavaData then walks that list, adding entries whose InTeacherId is Guid.Empty and updating the
 * rest, so it depends on CheckData having filled the list first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System.Text.RegularExpressions;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using InnerModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner;
using LevelTypeModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType;
using CostTypeModel = TortaVia.NetTrmp.TrainPlan.Model.Common.CostType;
using UseInfoModel = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher
{
	public class InnerEmpInfoImport : FormImportBase
	{
		public string CurUsername
		{
			get;
			set;
		}
		public string CustomerToken
		{
			get;
			set;
		}

		public string PeopleRange
		{
			get;
			set;
		}

		public int Year
		{
			get;
			set;
		}

		public Guid PeriodID
		{
			get;
			set;
		}

		public string TargetNameInfo
		{
			get;
			set;
		}

		/// <summary>
		/// CheckData fills this list and SavaData writes it; entries with an empty InTeacherId are
		/// inserts and the others are updates. Nothing in this class clears it, so a second
		/// CheckData call on the same instance adds to what is already queued.
		/// </summary>
		public List<InnerModel> addPydetailList = new List<InnerModel>();//教师的Inner

		List<InnerModel> innerDetail;

		private Regex mobileregex = new Regex(@"^(13|15|18)[0-9]{9}$");
		private Regex phoneregex = new Regex(@"^(\d{3,4}-?)?\d{7,8}$");
		private Regex regDouble = new Regex(@"^[0-9]+(\.[0-9]+)?$");
		private Regex regInt = new Regex(@"^[1-9]\d*$");

		/// <summary>
		/// Row shape read by GetData. TypeId, LevelTypeId and Degree hold the names typed in the
		/// sheet and Companyer holds the company id; CheckData turns the names into Guids by
		/// looking them up.
		/// </summary>
		private class TeacherNew : InnerModel
		{
			public string TypeId
			{
				get;
				set;
			}
			public string LevelTypeId
			{
				get;
				set;
			}
			public string Degree
			{
				get;
				set;
			}

			public string Companyer
			{
				get;
				set;
			}
		}
		/// <summary>
		/// target is also kept as TargetNameInfo, which CheckData uses to find the form ids for new
		/// records. yearInfo limits the lookup of existing records and is written as YearInfo on
		/// every queued record.
		/// </summary>
		public InnerEmpInfoImport(string target, string username, string companyId, string peopleRange,string customerToken,int yearInfo,Guid periodID)
			: base(target, username, companyId, peopleRange)
		{
			this.CurUsername = username;
			this.PeopleRange = peopleRange;
			this.CustomerToken = customerToken;
			this.Year = yearInfo;
			this.PeriodID = periodID;
			TargetNameInfo = target;
		}

		/// <summary>
		/// Returns true only when no error was recorded. A row with a bad sex or degree value can
		/// still be queued, so the return value is what signals failure.
		/// </summary>
		protected override bool CheckData()
		{
			List<TeacherNew> data = this.GetData<TeacherNew>();

			// Both type lists are sorted by OrderNum, so when two entries share a name the lookups
			// below take the one with the lowest OrderNum.
			List<CostTypeModel> typeData = Common.CostType.Search<CostTypeModel>(this.CustomerToken, null, (int)Model.Enums.MoudleId.Teacher_Type, null, null, null, null,null,false,null,false,null,0)
				.OrderBy(p => p.OrderNum).ToList();
			List<CostTypeModel> degreeData = Common.CostType.Search<CostTypeModel>(this.CustomerToken, null, (int)Model.Enums.MoudleId.Qualifications_Type, null, null, null, null, null, false, null, false, null, 0)
				.OrderBy(p => p.OrderNum).ToList();
			// The second OrderBy re-sorts by OrderNum and, being stable, leaves TypeId only as the
			// tie-breaker; levelinfo[0] below is the first match in that order.
			List<LevelTypeModel> levelTypeData = Teacher.LevelType.Search<LevelTypeModel>(this.CustomerToken, null, null, null, null, null, null, null, null, null, null, null, null).OrderBy(p => p.TypeId).OrderBy(p => p.OrderNum).ToList(); ;
			List<InnerModel> InnerInfo = Inner.Search<InnerModel>(this.CustomerToken, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, this.Year, null, null, null, null, null, 0).ToList();

			// New records take their form ids from the first entry. When this list is empty, every
			// row reports the configuration error and no new record is queued.
			var customerIdList = CustomerForm.BLL.UseInfo.Search<UseInfoModel>(null, null, null, this.TargetNameInfo).ToList();

			// j starts at 1 and is bumped before each row, so the first row is reported as 第2行 and
			// passed to ShowError with index 0 (j - 2).
			int j = 1;

			foreach (TeacherNew item in data)
			{
				j++;
				//处理导入的数据
				TrainOutEmpInfo ieInfo = new TrainOutEmpInfo();
				string username = item.Username;
				string sex = item.Sex;
				string companyid = item.Companyer;
				string companyName = Company.GetModel(item.Companyer)?.Name;
				string typeName = item.TypeId;
				string levelTypeName = item.LevelTypeId;
				string school = item.School;
				string degreeName = item.Degree;
				string major = item.Major;
				string jobTitle = item.JobTitle;
				string statusGrade = item.StatusGrade;
				string job = item.Job;
				string teachDirection = item.TeachDirection;
				string phone = item.Phone;
				Guid typeIdInfo = Guid.Empty;
				Guid levelTypeIdInfo = Guid.Empty;
				// Resolved up front so UpdateInner receives the degree even though the check below
				// runs later. An unknown name leaves Guid.Empty here and raises the error further
				// down.
				Guid degreeIdInfo = string.IsNullOrWhiteSpace(degreeName) ? Guid.Empty : (degreeData.FirstOrDefault(p => p.Name == degreeName)?.Id ?? Guid.Empty);
				bool isTrue = false;

				if (sex!="男" && sex != "女")
				{
					this.ShowError(j - 2, "第" + j + "行【性别】信息只能为男或女！");
				}
				// Only when both names are given and both are found does the row reach the
				// existing-record lookup; otherwise isTrue stays false and nothing is queued for
				// the row.
				if (string.IsNullOrWhiteSpace(typeName) || string.IsNullOrWhiteSpace(levelTypeName))
				{
					this.ShowError(j - 2, "第" + j + "行【教师类型】列和【级别】列不能为空！");
				}
				else
				{
					List<CostTypeModel> typeinfo = typeData.Where(p =>p.Name== typeName).ToList();
					if (typeinfo.Count > 0)
					{
						typeIdInfo = typeinfo[0].Id;
						List<LevelTypeModel> levelinfo = levelTypeData.Where(p => p.LevelTypeName == levelTypeName && p.TypeId == typeIdInfo).ToList();
						if (levelinfo.Count > 0)
						{
							levelTypeIdInfo = levelinfo[0].LevelTypeId;
							// This user's records for Year. None found means a new record
							// (isTrue); one or more means updates only and no new record.
							List<InnerModel> userInners = Inner.Search<InnerModel>(this.CustomerToken, null, null, username, null, null, null, null, null, null, null, null, null, null, null, null, this.Year, null, null, null, null, null, 0);

							bool nonExistentMark = false;
							if (userInners.Count > 0 && typeIdInfo != Guid.Empty)
							{
								foreach (var existingInner in userInners)
								{
									// With exactly one existing record, that record is updated
									// whatever its type or level, and it takes the sheet's type
									// and level.
									if (userInners.Count == 1)
									{
										InnerModel ieInnernew = this.UpdateInner(item, username, sex, typeIdInfo, companyid, companyName, school, major, jobTitle, statusGrade, job, teachDirection, phone, levelTypeIdInfo, degreeIdInfo, existingInner);

										addPydetailList.Add(ieInnernew);
									}
									else if (userInners.Count > 1)
									{
										// With several records, only one whose level belongs to
										// the sheet's type and equals the sheet's level is
										// updated. If none matches, the row queues nothing and
										// reports no error.
										LevelTypeModel existingLevel = LevelType.GetModelByCache(this.CustomerToken, existingInner.LevelTypeId);
										if (typeIdInfo == existingLevel.TypeId)//判断导入Excel中的教师类型是否与数据库中已存在教师的类型一样
										{
											// Only existingInner itself can match, and only when its level
											// is the sheet's level, so it is queued at most once.
											List<InnerModel> sameLevelInners = userInners.Where(n => n.InTeacherId == existingInner.InTeacherId && n.LevelTypeId == levelTypeIdInfo).ToList();

											if (sameLevelInners.Count > 0)
											{
												//更新
												foreach (var sameLevelInner in sameLevelInners)
												{
													InnerModel ieInner = this.UpdateInner(item, username, sex, typeIdInfo, companyid, companyName, school, major, jobTitle, statusGrade, job, teachDirection, phone, levelTypeIdInfo, degreeIdInfo, existingInner);

													addPydetailList.Add(ieInner);
												}
											}
										}
									}
									else
									{
										LevelTypeModel existingLevel = LevelType.GetModelByCache(this.CustomerToken, existingInner.LevelTypeId);
										if (typeIdInfo == existingLevel.TypeId)
										{
											nonExistentMark = true;
											isTrue = true;
											break;
										}
									}
								}
							}
							else
							{
								isTrue = true;
							}

							if (nonExistentMark)
							{
								this.ShowError(j - 2, "第" + j + "行教师数据已存在,不可重复添加！！");
							}
						}
						else
						{
							this.ShowError(j - 2, "第" + j + "行【" + typeName + "】类型下未找到级别为【" + levelTypeName + "】的信息！");
						}
					}
					else
					{
						this.ShowError(j - 2, "第" + j + "行【" + typeName + "】的教师类型名称未找到！");
					}
				}

				//学历
				if (!string.IsNullOrWhiteSpace(degreeName))
				{
					// Only reports an unknown name here, because degreeIdInfo was already set the
					// same way at the top of the loop.
					List<CostTypeModel> degreeinfo = degreeData.Where(p => p.Name == degreeName).ToList();
					if (degreeinfo.Count > 0)
					{
						degreeIdInfo = degreeinfo[0].Id;
					}
					else
					{
						this.ShowError(j - 2, "第" + j + "行【现学历】信息输入错误！");
					}
				}

				if(customerIdList.Count==0)
				{
					// Uses index -2 instead of a row index, and is raised again for each row while
					// the form list is empty.
					this.ShowError(-2, "未获取到内聘教师的自定义id，请查看内聘教师是否配置了自定义表单！");
				}

				List<InnerModel> innerOld = InnerInfo.Where(p => p.Username == username && p.YearInfo == this.Year && p.DelSign == 0).ToList();
				if (isTrue)
				{
						if (customerIdList.Count > 0)
						{
							// InTeacherId stays Guid.Empty so that SavaData inserts the record and
							// assigns its id there. IsEmploy starts at 0 and MonthInfo is the
							// current month.
							InnerModel inner = new InnerModel();

							inner.InTeacherId = Guid.Empty;
							inner.TypeId = typeIdInfo;
							inner.LevelTypeId = levelTypeIdInfo;
							inner.Username = username;
							inner.Sex = sex;
							inner.School = school;
							inner.Degree = degreeIdInfo;
							inner.Major = major;
							inner.JobTitle = jobTitle;
							inner.Job = job;
							inner.StatusGrade = statusGrade;
							inner.TeachDirection = teachDirection;
							inner.Phone = phone;
							inner.IsEmploy = 0;
							inner.Company = companyid;
							inner.CompanyName = companyName;

							inner.YearInfo = this.Year;
							inner.MonthInfo = DateTime.Now.Month;
							inner.Creator = this.CurUsername;
							inner.AddTime = DateTime.Now;
							inner.UpdatePerson = this.CurUsername;
							inner.UpdateTime = DateTime.Now;
							inner.ViewFormId = customerIdList[0].ViewFormId;
							inner.EditFormId = customerIdList[0].EditFormId;
							inner.DelSign = 0;
							addPydetailList.Add(inner);
						}
				}
			}
			return this.Errors.Count == 0;
		}

		/// <summary>
		/// 修改导入教师的实体类
		/// </summary>
		/// <returns></returns>
		private InnerModel UpdateInner(TeacherNew teacher,string empUserName, string sex, Guid typeId, string company, string companyName, string school, string major, string jobTitle, string statusGrade, string job, string teachDirection, string phone, Guid levelTypeIdInfo, Guid degreeIdInfo, InnerModel item)
		{
			// Builds a new model instead of editing item. Only InTeacherId, ViewFormId and
			// EditFormId come from the existing record and everything else comes from the sheet
			// row; Creator and AddTime are reset to the current user and time along with the
			// update fields.
			InnerModel inner = new InnerModel();
			inner.InTeacherId = item.InTeacherId;
			inner.LevelTypeId = levelTypeIdInfo;
			inner.TypeId = typeId;
			inner.Username = empUserName;
			inner.Sex = sex;
			inner.School = school;
			inner.Degree = degreeIdInfo;
			inner.Major = major;
			inner.JobTitle = jobTitle;
			inner.Job = job;
			inner.StatusGrade = statusGrade;
			inner.TeachDirection = teachDirection;
			inner.Phone = phone;
			inner.IsEmploy = 0;
			inner.Company = company;
			inner.CompanyName = companyName;

			inner.YearInfo = this.Year;
			inner.MonthInfo = DateTime.Now.Month;
			inner.Creator = this.CurUsername;
			inner.AddTime = DateTime.Now;
			inner.UpdatePerson = this.CurUsername;
			inner.UpdateTime = DateTime.Now;
			inner.ViewFormId = item.ViewFormId;
			inner.EditFormId = item.EditFormId;
			inner.DelSign = 0;
			return inner;
		}

		protected override bool SavaData()
		{
			// Removes the cached entry for the current user before writing, then sends each queued
			// model to Inner.Add or Inner.Update.
			string Key = "train_empinfo-" + this.CurUsername;
			NetTrmpEnvironment.InProcessCache.Remove(Key);

			string result = "成功";
			// result keeps any failure, so one failed write returns false. An empty list returns true.
			foreach (var innerDetail in addPydetailList)
			{
				if (innerDetail.InTeacherId == Guid.Empty)
				{
					// The new id is written into the queued entry itself, so a repeated SavaData
					// call on the same list would take the Update branch for it.
					innerDetail.InTeacherId = Guid.NewGuid();
					// The write receives the model that CustomerFormBase.Parse builds from the
					// entry's ToString text, not the list object itself.
					InnerModel newInner = CustomerFormBase.Parse<InnerModel>(innerDetail.ToString());
					if (Inner.Add(this.CustomerToken, newInner))
					{
						result = result == "失败" ? result : "成功";
					}
					else
					{
						result = "失败";
					}
				}
				else
				{
					InnerModel updatedInner = CustomerFormBase.Parse<InnerModel>(innerDetail.ToString());
					if (Inner.Update(this.CustomerToken, updatedInner))
					{
						result = result == "失败" ? result : "成功";
					}
					else
					{
						result = "失败";
					}
				}
			}

			if (result == "成功")
			{
				return true;
			}
			else
			{
				// A single error with index -2 covers every failure, and records written before
				// the failing one are not rolled back here.
				this.ShowError(-2, "数据保存失败！");
				return false;
			}
		}
	}
}
