// Stand-in for MonoMod (MonoMod.Cil, MonoMod.Utils, MonoMod.RuntimeDetour): ILContext, ILCursor, the Match* extensions, DynamicMethodDefinition and Hook, written over Mono.Cecil.
namespace MonoMod.Cil
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Mono.Cecil;
	using Mono.Cecil.Cil;
	using Mono.Collections.Generic;

	public class ILContext
	{
		public delegate void Manipulator(ILContext il);

		public ILContext(MethodDefinition method)
		{
			Method = method;
		}

		public MethodDefinition Method { get; }

		public Collection<Instruction> Instrs => Method.Body.Instructions;

		public void Invoke(Manipulator manip)
		{
			manip(this);
		}
	}

	public class ILCursor
	{
		readonly ILContext context;

		public ILCursor(ILContext context)
		{
			this.context = context;
		}

		public int Index { get; set; }

		/// <summary>
		/// This stub has no MoveType overload, so a match always leaves the cursor before the first
		/// matched instruction, as MonoMod's default MoveType.Before does.
		/// </summary>
		public ILCursor GotoNext(params Func<Instruction, bool>[] predicates)
		{
			var instrs = context.Instrs;
			for (int i = Index; i + predicates.Length <= instrs.Count; i++)
			{
				int k = 0;
				while (k < predicates.Length && predicates[k](instrs[i + k]))
					k++;
				if (k == predicates.Length)
				{
					Index = i;
					return this;
				}
			}
			throw new KeyNotFoundException($"ILCursor.GotoNext: no match for the {predicates.Length} predicate(s) from index {Index} in {context.Method.FullName}");
		}

		public void RemoveRange(int count)
		{
			for (int i = 0; i < count; i++)
				context.Instrs.RemoveAt(Index);
		}

		public ILCursor Emit(OpCode opcode)
		{
			context.Instrs.Insert(Index++, Instruction.Create(opcode));
			return this;
		}

		public int EmitDelegate<T>(T cb) where T : Delegate
		{
			int id = DelegateTable.Add(cb);
			var ins = Instruction.Create(OpCodes.Nop);
			ins.OpCode = OpCodes.Call;
			ins.Operand = new DelegateMarker { Id = id, Type = typeof(T) };
			context.Instrs.Insert(Index++, ins);
			return id;
		}
	}

	// Operand of the call instruction that EmitDelegate inserts; DynamicMethodDefinition compiles it.
	internal sealed class DelegateMarker
	{
		public int Id;
		public Type Type;
	}

	internal static class DelegateTable
	{
		static readonly List<Delegate> table = new List<Delegate>();

		public static int Add(Delegate d)
		{
			table.Add(d);
			return table.Count - 1;
		}

		public static Delegate Get(int id) => table[id];
	}

	public static class ILPatternMatchingExt
	{
		public static bool MatchLdarg(this Instruction i, int index)
		{
			var c = i.OpCode.Code;
			if (c >= Code.Ldarg_0 && c <= Code.Ldarg_3)
				return c - Code.Ldarg_0 == index;
			return (c == Code.Ldarg_S || c == Code.Ldarg) && i.Operand is ParameterDefinition p && p.Sequence == index;
		}

		public static bool MatchLdloc(this Instruction i, int index)
		{
			var c = i.OpCode.Code;
			if (c >= Code.Ldloc_0 && c <= Code.Ldloc_3)
				return c - Code.Ldloc_0 == index;
			return (c == Code.Ldloc_S || c == Code.Ldloc) && i.Operand is VariableDefinition v && v.Index == index;
		}

		public static bool MatchLdcI4(this Instruction i, int value)
		{
			var c = i.OpCode.Code;
			if (c >= Code.Ldc_I4_M1 && c <= Code.Ldc_I4_8)
				return c - Code.Ldc_I4_0 == value;
			return c == Code.Ldc_I4_S && i.Operand is sbyte s && s == value
				|| c == Code.Ldc_I4 && i.Operand is int n && n == value;
		}

		public static bool MatchLdstr(this Instruction i, string value) => i.OpCode.Code == Code.Ldstr && i.Operand as string == value;

		public static bool MatchLdnull(this Instruction i) => i.OpCode.Code == Code.Ldnull;

		public static bool MatchCall<T>(this Instruction i, string name) => Member(i, Code.Call, typeof(T), name);

		public static bool MatchCallvirt<T>(this Instruction i, string name) => Member(i, Code.Callvirt, typeof(T), name);

		public static bool MatchLdfld<T>(this Instruction i, string name) => Member(i, Code.Ldfld, typeof(T), name);

		public static bool MatchStfld<T>(this Instruction i, string name) => Member(i, Code.Stfld, typeof(T), name);

		public static bool MatchIsinst<T>(this Instruction i) => i.OpCode.Code == Code.Isinst && i.Operand is TypeReference t && t.FullName == Name(typeof(T));

		static bool Member(Instruction i, Code code, Type type, string name) =>
			i.OpCode.Code == code && i.Operand is MemberReference m && !(m is TypeReference) && m.Name == name && m.DeclaringType?.FullName == Name(type);

		// Cecil's spelling of a type name: Outer/Inner, List`1<System.Int32>.
		static string Name(Type t) => t.IsGenericType && !t.IsGenericTypeDefinition
			? Name(t.GetGenericTypeDefinition()) + "<" + string.Join(",", t.GetGenericArguments().Select(Name)) + ">"
			: t.FullName?.Replace('+', '/');
	}
}

namespace MonoMod.Utils
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using Mono.Cecil;
	using Mono.Cecil.Cil;
	using MonoMod.Cil;
	using SRE = System.Reflection.Emit;

	public class DynamicMethodDefinition
	{
		static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		static readonly Dictionary<short, SRE.OpCode> opcodes = new Dictionary<short, SRE.OpCode>();
		static readonly MethodInfo getDelegate = typeof(DelegateTable).GetMethod(nameof(DelegateTable.Get));

		readonly MethodBase method;

		static DynamicMethodDefinition()
		{
			foreach (var f in typeof(SRE.OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				var op = (SRE.OpCode)f.GetValue(null);
				opcodes[op.Value] = op;
			}
		}

		public DynamicMethodDefinition(MethodBase method)
		{
			this.method = method;
			string path = method.DeclaringType.Assembly.Location;
			if (!files.TryGetValue(path, out byte[] bytes))
				files[path] = bytes = File.ReadAllBytes(path);
			// A fresh module each time, so every definition starts from the unedited body.
			var module = ModuleDefinition.ReadModule(new MemoryStream(bytes));
			Definition = (MethodDefinition)module.LookupToken(method.MetadataToken);
		}

		public MethodDefinition Definition { get; }

		public MethodInfo Generate()
		{
			var body = Definition.Body;
			// A body with exception handlers throws NotSupportedException in this stub, unlike
			// MonoMod's DynamicMethodDefinition, which can generate methods with try, catch and
			// finally blocks.
			if (body.HasExceptionHandlers)
				throw new NotSupportedException("DynamicMethodDefinition: exception handlers are not supported in " + Definition.FullName);
			var owner = method.DeclaringType;
			var types = method.GetParameters().Select(p => p.ParameterType);
			if (!method.IsStatic)
				types = new[] { owner.IsValueType ? owner.MakeByRefType() : owner }.Concat(types);
			var dm = new SRE.DynamicMethod("DMD<" + method.Name + ">", (method as MethodInfo)?.ReturnType ?? typeof(void), types.ToArray(), owner, true);
			var il = dm.GetILGenerator();
			foreach (var v in body.Variables)
				il.DeclareLocal(ResolveType(v.VariableType), v.VariableType.IsPinned);
			var labels = new Dictionary<Instruction, SRE.Label>();
			foreach (var ins in body.Instructions)
				foreach (var target in ins.Operand as Instruction[] ?? new[] { ins.Operand as Instruction })
					if (target != null && !labels.ContainsKey(target))
						labels[target] = il.DefineLabel();
			foreach (var ins in body.Instructions)
			{
				if (labels.TryGetValue(ins, out var label))
					il.MarkLabel(label);
				Emit(il, ins, labels);
			}
			return dm;
		}

		void Emit(SRE.ILGenerator il, Instruction ins, Dictionary<Instruction, SRE.Label> labels)
		{
			var op = ins.OpCode;
			var code = opcodes[op.Value];
			switch (ins.Operand)
			{
				case DelegateMarker d: EmitDelegateCall(il, d); break;
				case null: il.Emit(code); break;
				case Instruction target:
					// Short branches become long ones: edits may push targets out of a byte's reach.
					if (op.OperandType == OperandType.ShortInlineBrTarget)
						code = op.Code == Code.Leave_S ? SRE.OpCodes.Leave : opcodes[(short)(op.Value + 13)];
					il.Emit(code, labels[target]);
					break;
				case Instruction[] targets: il.Emit(code, targets.Select(t => labels[t]).ToArray()); break;
				case VariableDefinition v: EmitIndex(il, code, v.Index); break;
				case ParameterDefinition p: EmitIndex(il, code, p.Index + (Definition.HasThis ? 1 : 0)); break;
				case string s: il.Emit(code, s); break;
				case int n: il.Emit(code, n); break;
				case long n: il.Emit(code, n); break;
				case float n: il.Emit(code, n); break;
				case double n: il.Emit(code, n); break;
				case sbyte n: il.Emit(code, n); break;
				case byte n: il.Emit(code, n); break;
				case TypeReference t: il.Emit(code, ResolveType(t)); break;
				case MemberReference m when m.MetadataToken.RID != 0:
					switch (method.Module.ResolveMember(m.MetadataToken.ToInt32()))
					{
						case ConstructorInfo c: il.Emit(code, c); break;
						case MethodInfo mi: il.Emit(code, mi); break;
						case FieldInfo f: il.Emit(code, f); break;
						case var other: throw new NotSupportedException($"DynamicMethodDefinition: cannot emit {other} for {ins}");
					}
					break;
				default:
					throw new NotSupportedException($"DynamicMethodDefinition: unsupported operand in {ins} ({ins.Operand?.GetType().Name})");
			}
		}

		static void EmitIndex(SRE.ILGenerator il, SRE.OpCode code, int index)
		{
			if (code.OperandType == SRE.OperandType.ShortInlineVar)
				il.Emit(code, (byte)index);
			else
				il.Emit(code, (short)index);
		}

		static void EmitDelegateCall(SRE.ILGenerator il, DelegateMarker d)
		{
			var invoke = d.Type.GetMethod("Invoke");
			var locals = invoke.GetParameters().Select(p => il.DeclareLocal(p.ParameterType)).ToArray();
			for (int i = locals.Length - 1; i >= 0; i--)
				il.Emit(SRE.OpCodes.Stloc, locals[i]);
			il.Emit(SRE.OpCodes.Ldc_I4, d.Id);
			il.Emit(SRE.OpCodes.Call, getDelegate);
			il.Emit(SRE.OpCodes.Castclass, d.Type);
			foreach (var l in locals)
				il.Emit(SRE.OpCodes.Ldloc, l);
			il.Emit(SRE.OpCodes.Callvirt, invoke);
		}

		// Locals' types may have no token of their own: array and by-ref types are built from their element,
		// the core library's by name.
		Type ResolveType(TypeReference t)
		{
			switch (t)
			{
				case ByReferenceType r: return ResolveType(r.ElementType).MakeByRefType();
				case ArrayType a: return ResolveType(a.ElementType).MakeArrayType();
				default: return t.MetadataToken.RID != 0 ? method.Module.ResolveType(t.MetadataToken.ToInt32())
					: Type.GetType(t.FullName) ?? throw new TypeLoadException("DynamicMethodDefinition: cannot find type " + t.FullName);
			}
		}
	}
}

namespace MonoMod.RuntimeDetour
{
	using System.Collections.Generic;
	using System.Reflection;

	public class Hook
	{
		public static readonly Dictionary<MethodBase, List<MethodInfo>> Recorded = new Dictionary<MethodBase, List<MethodInfo>>();

		/// <summary>
		/// This stub only records the target under the source method in Recorded and never
		/// redirects calls, unlike MonoMod's Hook, which detours the source method to the target
		/// once constructed.
		/// </summary>
		public Hook(MethodBase from, MethodInfo to)
		{
			if (!Recorded.TryGetValue(from, out var list))
				Recorded[from] = list = new List<MethodInfo>();
			list.Add(to);
		}
	}
}
